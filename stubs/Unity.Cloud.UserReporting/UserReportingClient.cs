// Stand-in for Unity user reporting's client, a local replacement: a report is sent by writing it as
// JSON to Application.persistentDataPath/UserReports/<id>.json, and a screenshot is a blank PNG of
// the asked size, since there is no renderer. The work runs on the engine's frames (Update): a
// screenshot or a report is delivered on a later frame, and a send reports its progress over a few.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Unity.Cloud.UserReporting.Plugin;

namespace Unity.Cloud.UserReporting.Client
{
    public class UserReportingClientConfiguration
    {
    }

    public class UserReportingClient
    {
        private const int UploadFrames = 4;
        private readonly List<UserReportScreenshot> m_Screenshots = new List<UserReportScreenshot>();
        private readonly List<(int frame, Action work)> m_Work = new List<(int, Action)>();
        private UserReport m_Sending;
        private Action<float, float> m_Progress;
        private Action<bool, UserReport> m_Result;
        private int m_SendFrame, m_Frames, m_LastUpdate = -1;
        private bool m_Fail;

        internal UserReportingClient()
        {
        }

        public bool IsConnectedToLogger { get; set; }

        public void ClearScreenshots() => m_Screenshots.Clear();

        public void TakeScreenshot(int maximumWidth, int maximumHeight, Action<UserReportScreenshot> callback) => Later(() =>
        {
            var screenshot = new UserReportScreenshot(BlankPng(maximumWidth, maximumHeight));
            m_Screenshots.Add(screenshot);
            callback?.Invoke(screenshot);
        });

        public void CreateUserReport(Action<UserReport> callback) => Later(() =>
        {
            var report = new UserReport();
            report.Screenshots.AddRange(m_Screenshots);
            var platform = OperatingSystem.IsWindows() ? "Windows" : OperatingSystem.IsMacOS() ? "OSX" : "Linux";
            report.DeviceMetadata.Add(new UserReportNamedValue("Platform", platform));
            report.DeviceMetadata.Add(new UserReportNamedValue("Version", Environment.OSVersion.Version.ToString()));
            if (IsConnectedToLogger) report.Events.AddRange(Host.Logged.TakeLast(100));
            callback?.Invoke(report);
        });

        /// <summary>Sends one report at a time: progress on each of the next frames, then the file is
        /// written and the result given. A new send replaces one in progress.</summary>
        public void SendUserReport(UserReport report, Action<float, float> progressCallback, Action<bool, UserReport> callback)
        {
            (m_Sending, m_Progress, m_Result) = (report, progressCallback, callback);
            (m_SendFrame, m_Frames, m_Fail) = (Time.frameCount, 0, UnityUserReporting.FailNextSend);
            UnityUserReporting.FailNextSend = false;
        }

        /// <summary>Stops the send in progress, which then fails.</summary>
        public void AbortSendingUserReport()
        {
            if (m_Sending != null) Finish(false);
        }

        private void Later(Action work) => m_Work.Add((Time.frameCount, work));

        /// <summary>Runs this frame's work, once a frame however often it is called.</summary>
        internal void Update()
        {
            if (m_LastUpdate == Time.frameCount) return;
            m_LastUpdate = Time.frameCount;
            foreach (var item in m_Work.Where(w => w.frame < Time.frameCount).ToList())
            {
                m_Work.Remove(item);
                Host.Call(item.work);
            }
            if (m_Sending == null || m_SendFrame >= Time.frameCount) return;
            m_Frames++;
            Host.Call(() => m_Progress?.Invoke(Math.Min(1f, m_Frames / (float)UploadFrames), m_Frames > UploadFrames ? 1f : 0f));
            if (m_Sending == null || m_Frames <= UploadFrames) return;
            if (m_Fail) Finish(false);
            else
            {
                var folder = Path.Combine(Application.persistentDataPath, "UserReports");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, m_Sending.Id + ".json"), JsonSerializer.Serialize(m_Sending));
                Finish(true);
            }
        }

        private void Finish(bool success)
        {
            var (report, result) = (m_Sending, m_Result);
            (m_Sending, m_Progress, m_Result) = (null, null, null);
            Host.Call(() => result?.Invoke(success, report));
        }

        /// <summary>A black 8-bit greyscale PNG.</summary>
        private static byte[] BlankPng(int width, int height)
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            Chunk(png, "IHDR", header);
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                var row = new byte[width + 1]; // filter byte, then the pixels
                for (var y = 0; y < height; y++) z.Write(row);
            }
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            var chunk = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            var crc = 0xFFFFFFFFu;
            foreach (var b in chunk.AsSpan(4, data.Length + 4))
            {
                crc ^= b;
                for (var k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(data.Length + 8), ~crc);
            png.Write(chunk);
        }
    }
}

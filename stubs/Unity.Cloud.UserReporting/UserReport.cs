// Stand-in for Unity user reporting (Unity Cloud Diagnostics): the report and its parts. A report is
// written as JSON when sent (see UserReportingClient).
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Unity.Cloud.UserReporting
{
    public class UserReport
    {
        [JsonInclude] internal string Id = Guid.NewGuid().ToString("N");
        public string Summary { get; set; }
        public List<UserReportNamedValue> Fields { get; } = new List<UserReportNamedValue>();
        public List<UserReportNamedValue> Dimensions { get; } = new List<UserReportNamedValue>();
        public List<UserReportNamedValue> DeviceMetadata { get; } = new List<UserReportNamedValue>();
        public List<UserReportAttachment> Attachments { get; } = new List<UserReportAttachment>();
        [JsonInclude] internal List<UserReportScreenshot> Screenshots = new List<UserReportScreenshot>();
        // Log lines, recorded when the client is connected to the logger.
        [JsonInclude] internal List<string> Events = new List<string>();
    }

    public struct UserReportNamedValue
    {
        public UserReportNamedValue(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public string Value { get; }
    }

    public struct UserReportAttachment
    {
        [JsonInclude] internal string Name, FileName, ContentType, DataBase64;

        public UserReportAttachment(string name, string fileName, string contentType, byte[] data)
        {
            Name = name;
            FileName = fileName;
            ContentType = contentType;
            DataBase64 = Convert.ToBase64String(data);
        }
    }

    public struct UserReportScreenshot
    {
        internal UserReportScreenshot(byte[] png) => DataBase64 = Convert.ToBase64String(png);

        /// <summary>The PNG image, in base 64.</summary>
        public string DataBase64 { get; }
    }
}

/*
 * Builds the ordered list of credit groups: a fixed run of groups, each with a title, a names
 * string and a Gutter value, followed by the backer names read from the Credits/Backers text
 * resource and cut into chunks. Content rebuilds the whole list and reloads the resource on every
 * read, so each caller gets a fresh list and changes to it are not kept. Groups whose Title and
 * Names are empty carry no text and sit between sections. LoadBackersList reads the same resource
 * into the private _backers field, which Content itself does not read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Data
{
    public static class Credits
    {
        /// <summary>
        /// Returns a new List on every call, and the order of the Add calls is the order of the
        /// credits; an empty backers text still yields all the fixed groups.
        /// </summary>
        public static List<CreditGroup> Content 
        { 
            get
            {
                var output = new List<CreditGroup>();

                // The opening group sets only Names, to a single space, so Title and Gutter keep
                // the default values CreditGroup gives them.
                output.Add(new CreditGroup
                {
                    Names = " ",
                });

                output.Add(new CreditGroup
                {
                    Title = "Sunless Skies",
                    Names = "Created by Priderel Games",
                    Gutter = 0,
                });

                // From here on, every group in a section except the last uses Gutter 20, the last
                // uses 0, and a group with an empty Title and Names follows it; a new section fits
                // in by the same layout.
                output.Add(new CreditGroup
                {
                    Title = string.Empty,
                    Names = string.Empty,
                    Gutter = 0,
                });

                output.Add(new CreditGroup
                {
                    Title = "Creative Direction",
                    Names = "Alan Brisk",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Narrative Direction",
                    Names = "Carl Dunmore",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Game Direction",
                    Names = "Evan Fairley",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Project Lead",
                    Names = "Glen Hartwell",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Design Team",
                    Names = "Glen Hartwell, Carl Dunmore, Ivor Jessop, Evan Fairley, Kurt Lindqvist",
                    Gutter = 0
                });

                output.Add(new CreditGroup
                {
                    Title = string.Empty,
                    Names = string.Empty,
                    Gutter = 0,
                });

                output.Add(new CreditGroup
                {
                    Title = "Art Team",
                    Names = "Milo Norcross, Alan Brisk",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Additional Art",
                    Names = "Owen Pellow",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Animation & FX",
                    Names = "Milo Norcross, Evan Fairley",
                    Gutter = 0,
                });

                output.Add(new CreditGroup
                {
                    Title = string.Empty,
                    Names = string.Empty,
                    Gutter = 0,
                });

                output.Add(new CreditGroup
                {
                    Title = "Writing & Narrative Design Team",
                    Names = "Carl Dunmore, Ruth Quinlan, Simon Radley, Tom Sallow",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Featured Writers",
                    Names = " Victor Stanbridge, Wes Underhill, Ada Vantry, Bea Wexford, Cora Yardley, Dale Zorin, Elsa Ambrey, Finn Bexley",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Editing & Content Production",
                    Names = "Ruth Quinlan",
                    Gutter = 0,
                });

                output.Add(new CreditGroup
                {
                    Title = string.Empty,
                    Names = string.Empty,
                    Gutter = 0,
                });

                output.Add(new CreditGroup
                {
                    Title = "Programming Team",
                    Names = "Gus Calloway, Ivor Jessop, Hal Dennett, Ian Eskridge",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Additional Programming",
                    Names = "Evan Fairley, Jon Fenwick",
                    Gutter = 0,
                });

                output.Add(new CreditGroup
                {
                    Title = string.Empty,
                    Names = string.Empty,
                    Gutter = 0,
                });

                output.Add(new CreditGroup
                {
                    Title = "Production",
                    Names = "Kay Garland, Len Hollis",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Marketing & Communications Team",
                    Names = "May Irving, Nell Jarrow",
                    Gutter = 0,
                });

                output.Add(new CreditGroup
                {
                    Title = string.Empty,
                    Names = string.Empty,
                    Gutter = 0,
                });

                output.Add(new CreditGroup
                {
                    Title = "Quality Analysis",
                    Names = "Opal Kestrel",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Additional QA",
                    Names = "Kurt Lindqvist",
                    Gutter = 0,
                });

                output.Add(new CreditGroup
                {
                    Title = string.Empty,
                    Names = string.Empty,
                    Gutter = 0,
                });

                output.Add(new CreditGroup
                {
                    Title = "Audio",
                    Names = "Tonecraft Studio Ltd, Evan Fairley",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Music",
                    Names = "Harmonia Works Ltd",
                    Gutter = 0
                });

                output.Add(new CreditGroup
                {
                    Title = string.Empty,
                    Names = string.Empty,
                    Gutter = 0
                });

                output.Add(new CreditGroup
                {
                    Title = "Trailers Created by",
                    Names = "Reelhouse Studio",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Playtesting",
                    Names = "Our delectable alpha testers",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Priderel Interns",
                    Names = "Pete Lanyard, Quin Marlowe, Ada Vantry, Rosa Nettle, Sue Ann Oakley",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Plugins Used",
                    Names = "Anima 2D, DoTween, GuassianBlur by Tim Pardoe, HyperText, Odin, Persistent Components, ReWired, Soft Mask, Super Fast Soft Shadows, UniRX, Vectrosity, Zenject,",
                    Gutter = 0
                });

                output.Add(new CreditGroup
                {
                    Title = string.Empty,
                    Names = string.Empty,
                    Gutter = 0
                });

                output.Add(new CreditGroup
                {
                    Title = "Production Babies",
                    Names = "Kit Irving, Vic A. Jessop, Walt Rowley",
                    Gutter = 0
                });

                output.Add(new CreditGroup
                {
                    Title = string.Empty,
                    Names = string.Empty,
                    Gutter = 0
                });

                output.Add(new CreditGroup
                {
                    Title = "Original Concept",
                    Names = "Xander Stroud",
                    Gutter = 20
                });

                output.Add(new CreditGroup
                {
                    Title = "Grateful thanks to",
                    Names = "Yara Thorne, Zoe Upham, Shirtworks, Amir Vance, Bina Welling, Fair Voices Collective, Beacon Agency, Linden Legal, Ashby, Crane and Doyle, Neil Cartwright",
                    Gutter = 0
                });

                output.Add(new CreditGroup
                {
                    Title = string.Empty,
                    Names = string.Empty,
                    Gutter = 0
                });

                // Resources.Load returns null when no asset exists at Credits/Backers under a
                // Resources folder, so the .text read on the next line would then throw; the asset
                // is loaded again on every Content read.
                var backersAsset = (TextAsset)Resources.Load("Credits/Backers");
                var data = backersAsset.text;

                // i marks the start of the current chunk and lastBreak its exclusive end, which is
                // either a newline position or the end of the text.
                var i = 0;
                var lastBreak = 0;
                // Each pass takes up to charsPerGroup characters and ends the chunk on a newline.
                // Traced with a limit of 6 on the text "Ann\nBob\nCat\n" (length 12): the walk
                // goes back from 6 to the newline at 3 and takes Ann; i becomes 4, the walk goes
                // from 10 to 7 and takes Bob; i becomes 8, 14 is past the end, so the chunk ends
                // at the final newline 11 and takes Cat; i becomes 12 and the loop stops. An empty
                // text skips the loop.
                while (i < data.Length)
                {
                    lastBreak = i + charsPerGroup;
                    if (lastBreak < data.Length)
                    {
                        // Walks back to the nearest newline at or before i + charsPerGroup, so no
                        // name is split across two groups; this relies on a newline lying between
                        // i and that point, which holds when every line of the text is at most
                        // charsPerGroup characters long.
                        while (data[lastBreak] != '\n')
                        {
                            lastBreak--;
                        }
                    }
                    else
                    {
                        // The final group stops before a closing newline, or at the end of the
                        // text when there is none.
                        lastBreak = data[data.Length - 1] == '\n' ? data.Length - 1 : data.Length;
                    }

                    var group = string.Empty;
                    // Copies the chunk one character at a time and turns each newline inside it
                    // into a comma and a space, so "Ann\nBob" becomes "Ann, Bob"; the newline at
                    // lastBreak itself is left out because the bound is exclusive.
                    for (var j = i; j < lastBreak; j++)
                    {
                        if (data[j] == '\n')
                        {
                            group += ", ";
                        }
                        else
                        {
                            group += data[j];
                        }
                    }

                    // Only the first chunk (i == 0) carries the heading, followed by two newlines;
                    // later chunks get an empty Title, and every backer chunk uses
                    // backerNameGutter.
                    output.Add(new CreditGroup
                    {
                        Title = i == 0 ? "Special thanks to our Kickstarter backers\n\n" : string.Empty,
                        Names = group,
                        Gutter = backerNameGutter
                    });

                    // Steps past the newline at lastBreak; when the text has no closing newline,
                    // lastBreak is data.Length, so i lands one past the end and the loop ends.
                    i = lastBreak + 1;
                }

                return output;
            }
        }
        /// <summary>
        /// Upper bound on how many characters of the backers text one group takes before the walk
        /// back to a newline.
        /// </summary>
        private const int charsPerGroup = 400;
        /// <summary>
        /// Gutter value given to every backer group, where the fixed groups use 0 or 20.
        /// </summary>
        private const int backerNameGutter = 50;

        /// <summary>
        /// Written only by LoadBackersList; holds the raw backers text with its newlines.
        /// </summary>
        private static string _backers = string.Empty;

        /// <summary>
        /// Reads Credits/Backers into _backers and replaces any earlier value; a missing asset
        /// makes the .text read throw, as in Content.
        /// </summary>
        public static void LoadBackersList()
        {
            var backersAsset = (TextAsset)Resources.Load("Credits/Backers");
            _backers = backersAsset.text;
        }
    }

    /// <summary>
    /// Pairs a title with a names string, both set by the constructor; unlike the groups Content
    /// builds, it has no Gutter.
    /// </summary>
    public class CreditsBlock
    {
        public string Title;
        public string Names;
        public CreditsBlock(string title, string names)
        {
            Title = title;
            Names = names;
        }
    }
}

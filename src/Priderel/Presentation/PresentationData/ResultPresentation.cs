/*
 * Image and text pair returned by formatters as an IResultPresentation; both are set once in the
 * constructor.
 */
using Priderel.Interfaces.PresentationInterfaces;

namespace Priderel.Presentation.PresentationData
{
    public class ResultPresentation : IResultPresentation
    {
        public ResultPresentation(string image, string text)
        {
            Image = image;
            Text = text;
        }

        public string Image { get; }
        public string Text { get; }
    }
}

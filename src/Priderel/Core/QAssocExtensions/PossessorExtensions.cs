using System.Text.RegularExpressions;
using Priderel.Core.Interfaces;

namespace Priderel.Core.QAssocExtensions
{
    public static class PossessorExtensions
    {
        private static readonly Regex Term = new Regex(@"\G\s*([+-]?)\s*(?:(\d+)|\[q:(\d+)\])\s*");

        /// <summary>
        /// Works out a level expression for the possessor: a sum of whole numbers and quality
        /// levels written [q:id], as in "[q:12] + 2". Null when the expression is empty or cannot
        /// be read.
        /// </summary>
        public static int? TryGetExpressionResultForQualityPossessor(this IPossessesQualities possessor, string expression)
        {
            if (string.IsNullOrWhiteSpace(expression))
                return null;

            var total = 0;
            var position = 0;
            for (var match = Term.Match(expression); match.Success && match.Length > 0; match = Term.Match(expression, position))
            {
                var value = match.Groups[2].Success
                    ? int.Parse(match.Groups[2].Value)
                    : possessor.GetEffectiveQualityLevel(new Quality { Id = int.Parse(match.Groups[3].Value) });
                total += match.Groups[1].Value == "-" ? -value : value;
                position += match.Length;
                if (position == expression.Length)
                    return total;
            }

            return null;
        }
    }
}

/*
 * Pairs a set of quality categories with the appearance that their requirement tooltips use. The
 * single-category constructor wraps its category in a one-element array and delegates; the array
 * itself is stored as given.
 */
using Priderel.Interfaces.Enums;
using Priderel.Presentation.Enums;

namespace Priderel.Presentation.Entities
{
    /// <summary>
    /// How the qualities of the given categories appear.
    /// </summary>
    public class QualityCategoryAppearance
    {
        public QualityCategoryAppearance(Category category, QualityAppearance appearance) : this(new[] { category }, appearance)
        {
        }

        public QualityCategoryAppearance(Category[] categories, QualityAppearance appearance)
        {
            Categories = categories;
            Appearance = appearance;
        }

        public Category[] Categories { get; }
        public QualityAppearance Appearance { get; }
    }
}

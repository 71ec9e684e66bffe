/*
 * Lets a type expose its quality requirements, which RequirementExtensions.OpenFor can test
 * against a possessor.
 */
using System.Collections.Generic;
using Priderel.Core.QAssoc.BaseClasses;

namespace Priderel.Core.QAssoc.Interfaces
{
    public interface IRequiresQualities
    {
        IEnumerable<BaseQRequirement> QualitiesRequired { get; }
    }
}

/*
 * Implements ISettingRepository but declares no members or state of its own.
 */
using Priderel.Core.DataInterfaces;

namespace Skyless.Assets.Code.Priderel.Data
{
    public class SettingRepository : ISettingRepository
    {
    }
}

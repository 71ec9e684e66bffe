/*
 * Serializable data holder for one named item, whose Name is set by its constructor.
 */
namespace Skyless.Assets.Code.Skyless.Game.Data
{
    [System.Serializable]
    public class DlcItemData
    {
        public string Name;

        public DlcItemData(string name)
        {
            this.Name = name;
        }
    }
}

/*
 * Stores a crystal name and a PitchWL value, both as strings, behind typed properties over the
 * PropsBase indexer keyed by the nested Item enum.
 */
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Data.Common;
using Calvetix.XB.Epma.Mathematics;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data.STProps
{
    [PropsClass]
    public class MultiCrystalProp : PropsBase
    {
        public MultiCrystalProp()
            : base(typeof(Item), "1.00")
        {
            //none
        }

        /// <summary>プロパティの項目</summary>
        [PropsEnum]
        public enum Item
        {
            [PropItem(typeof(string))]
            crystalName,
            [PropItem(typeof(string))]
            PitchWL,
        }
        public string crystalName
        {
            get { return (string)base[Item.crystalName]; }
            set { base[Item.crystalName] = value; }
        }
        /// <summary>
        /// PitchWL is kept as text, so any numeric use needs parsing by the caller.
        /// </summary>
        public string PitchWL
        {
            get { return (string)base[Item.PitchWL]; }
            set { base[Item.PitchWL] = value; }
        }
    }
}

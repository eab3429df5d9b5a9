/*
 * Wraps the ConSteel global settings object as Grasshopper goo, with its name and description
 * taken from resources. It has no preview and converts to nothing else.
 */
using ConSteel.ModelObjects.General;
using Grasshopper.Kernel.Types;
using TeldaVel.Util;

namespace TeldaVel.DataTypes
{
    public class GlobalModelSettingsType : BaseCSType<GlobalSettingsObject>
    {
        public override string TypeName => Resources.Strings.General.GlobalModelSettings.GlobalModelSettings_Nick;

        public override string TypeDescription => Resources.Strings.General.GlobalModelSettings.GlobalModelSettings_Description;

        public GlobalModelSettingsType()
        {
            this.Value = null;
        }

        public GlobalModelSettingsType(GlobalSettingsObject cSBeam)
        {
            Value = cSBeam;
        }

        public GlobalModelSettingsType(GlobalModelSettingsType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new GlobalModelSettingsType(this);
        }

        /// <summary>
        /// Returns false for every target type, so this goo offers no conversion to any other goo.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }
    }
}

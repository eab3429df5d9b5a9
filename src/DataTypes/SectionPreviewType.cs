/*
 * Wraps a ConSteel section preview as Grasshopper goo so it can travel along Grasshopper wires.
 * The parameterless constructor creates a new default preview. The other constructors take a given
 * preview or another wrapper's Value, and Duplicate goes through the copy constructor. Validity
 * depends only on the preview's macro code.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace TeldaVel.DataTypes
{
    public class SectionPreviewType : GH_Goo<ConSteel.ModelObjects.Sections.SectionBank.SectionPreview>
    {
        #region Constructors

        public SectionPreviewType()
        {
            Value = new ConSteel.ModelObjects.Sections.SectionBank.SectionPreview();
        }

        public SectionPreviewType(ConSteel.ModelObjects.Sections.SectionBank.SectionPreview value)
        {
            Value = value;
        }

        public SectionPreviewType(SectionPreviewType source)
        {
            Value = source.Value;
        }
        #endregion

        #region Overrides

        public override IGH_Goo Duplicate()
        {
            return new SectionPreviewType(this);
        }

        public override string ToString()
        {
            // Text display is left entirely to the wrapped preview's own ToString.
            return Value.ToString();
        }

        #endregion

        #region Properties

        public override string TypeName
        {
            get
            {
                // TypeName uses the resource nickname, while TypeDescription uses the full
                // resource name.
                return Resources.Strings.Struct.SectionPreview.SectionPreviewNick;
            }
        }

        public override string TypeDescription
        {
            get
            {
                return Resources.Strings.Struct.SectionPreview.SectionPreviewName;
            }
        }

        public override bool IsValid
        {
            get
            {
                // The enum is cast to int, so any MacroCode whose underlying value is zero marks
                // the wrapper invalid.
                return (int)Value.MacroCode != 0;
            }
        }
        #endregion

    }
}

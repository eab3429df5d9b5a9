// Stand-in for Grasshopper's value list (Grasshopper.Kernel.Special: GH_ValueList, GH_ValueListItem) and the otherwise empty namespaces the plug-in imports, written from TeldaVel's callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Special
{
    public class GH_ValueListItem
    {
        public GH_ValueListItem(string name, string expression) { Name = name; Expression = expression; }

        public string Name { get; set; }
        public string Expression { get; set; }
        public bool Selected { get; set; }

        /// <summary>
        /// Reads the expression with a few fixed rules (quoted text, a boolean, an invariant
        /// integer or number, else the raw text), where Grasshopper evaluates it as an expression;
        /// "1+1" gives the text "1+1" here, not 2.
        /// </summary>
        public IGH_Goo Value
        {
            get
            {
                var text = (Expression ?? "").Trim();
                if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') return new GH_String(text.Substring(1, text.Length - 2));
                if (bool.TryParse(text, out var b)) return new GH_Boolean(b);
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) return new GH_Integer(i);
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return new GH_Number(d);
                return new GH_String(text);
            }
        }
    }

    public class GH_ValueList : GH_Param<IGH_Goo>
    {
        public GH_ValueList() : base("Value List", "List", "Provides a list of preset values to choose from", "Params", "Input", GH_ParamAccess.item) { }

        public override Guid ComponentGuid => new Guid("ddf7c7ec-88bb-4a9a-a44c-83fc1721ae3c");
        public List<GH_ValueListItem> ListItems { get; } = new List<GH_ValueListItem>();

        public void SelectItem(int index)
        {
            for (int i = 0; i < ListItems.Count; i++) ListItems[i].Selected = i == index;
            ExpireSolution(false);
        }

        internal override void CollectLocalData()
        {
            var item = ListItems.FirstOrDefault(i => i.Selected) ?? ListItems.FirstOrDefault();
            if (item != null) VolatileData.Append(item.Value, new GH_Path(0));
        }
    }
}


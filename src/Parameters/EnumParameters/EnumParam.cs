/*
 * A text parameter for an enum type that lists every named value of the enum in its right-click
 * menu. The constructor stores the default's name as persistent text and collects the enum's
 * values. Choosing a menu entry replaces the persistent data with that name and re-solves the
 * document. The entry that matches the single stored text is shown ticked.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TeldaVel.Parameters.EnumParameters
{
    public class EnumParam<E> : Param_String where E : Enum
    {
        public E DefaultValue { get; set; }
        public List<Enum> NamedValues { get; private set; } = new List<Enum>();

        public EnumParam(E defaultValue)
            : base()
        {
            DefaultValue = defaultValue;

            // The parameter holds strings, so the enum value is stored as its name.
            SetPersistentData(defaultValue.ToString());

            // NamedValues is filled once, in the order that Enum.GetValues returns.
            foreach (var enumValue in Enum.GetValues(typeof(E)))
            {
                NamedValues.Add((E)enumValue);
            }
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);

            Menu_AppendSeparator(menu);

            foreach (var item in NamedValues)
            {
                var menuItem = new ToolStripMenuItem(item.ToString(), null, (_senderObject, _eventArguments) =>
                {
                    // Set the selected keyword as the parameter's persistent value.
                    Script_ClearPersistentData();
                    SetPersistentData(
                        new[] { new GH_String(item.ToString()) }
                        .AsEnumerable());
                    // Expiring the top level makes downstream components re-solve with the new
                    // text.
                    ExpireSolutionTopLevel(true);
                });

                // Ticks an entry only when exactly one persistent item exists and its text equals
                // the entry name. For example, after choosing an entry named Fixed, only Fixed is
                // ticked. With two stored items, or with text that differs in case, no entry is
                // ticked.
                if (PersistentDataCount == 1
                    && PersistentData.First()?.Value == item?.ToString())
                {
                    menuItem.Checked = true;
                }

                menu.Items.Add(menuItem);
            }
        }

        public override Guid ComponentGuid => new Guid("69aa4179-d676-4d4b-9288-29bb79a4edb4");
    }
}

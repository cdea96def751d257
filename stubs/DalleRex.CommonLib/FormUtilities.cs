// Stand-in for DalleRex.CommonLib's FormUtilities: fills combo boxes and list boxes with items.
using System;
using System.Windows.Forms;

namespace DalleRex.CommonLib
{
    public class FormUtilities
    {
        public FormUtilities()
        {
        }

        /// <summary>Replaces the combo's items with the first a_intCount strings (no selection).</summary>
        public void setComboItems(int a_intCount, string[] a_strItems, ComboBox a_objCombo)
        {
            a_objCombo.BeginUpdate();
            a_objCombo.Items.Clear();
            for (int i = 0; i < a_intCount && a_strItems != null && i < a_strItems.Length; i++)
                a_objCombo.Items.Add(a_strItems[i] ?? "");
            a_objCombo.EndUpdate();
        }

        /// <summary>Replaces the list's items with the first a_intCount strings (no selection).</summary>
        public void SetListItems(int a_intCount, string[] a_strItems, ListBox a_objList)
        {
            a_objList.BeginUpdate();
            a_objList.Items.Clear();
            for (int i = 0; i < a_intCount && a_strItems != null && i < a_strItems.Length; i++)
                a_objList.Items.Add(a_strItems[i] ?? "");
            a_objList.EndUpdate();
        }
    }
}

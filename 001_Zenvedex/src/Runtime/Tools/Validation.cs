using System;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;

namespace Zenvedex.Runtime.Tools
{
    /// <summary>
    /// The constructor shows the form modally and doesn't return until the form closes.
    /// </summary>
    public class ModalDialogContext : ApplicationContext
    {
        #region Constructor
        public ModalDialogContext(Form form)
        {
            MainForm = form;
            MainForm.ShowDialog();
        }
        #endregion
    }
	/// <summary>
	/// Holds a message for one control name, plus the route of containers used to bring that
	/// control into view.
	/// </summary>
	public class Validation
	{
        #region Member Variables

        private string validateName;
        private string validateDescription;
        private ValidationType validationType;
        private ArrayList controlRoute;
        private Control control;

        #endregion

        #region static methods

        /// <summary>
        /// This method will return the index of the passed string in the passed arraylist.
        /// The arraylist must be populated with Validation objects.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static int ValidationIndexOf(ArrayList list, string name)
        {
            // Names compare case-insensitively and the first match wins (ValidateControl keys its
            // entries by the control instead). Every item must be a Validation, or the cast throws.
            int i = 0;

            while (i < list.Count && String.Compare(((Validation)list[i]).Name, name, true,
                CultureInfo.InvariantCulture) != 0)
            {
                i++;
            }

            if (i >= list.Count)
            {
                return -1;
            }
            return i;
        }

        /// <summary>
        /// This method removes any existing validation for the control
        /// and adds a new one if there is a message text.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="ctrl"></param>
        /// <param name="message"></param>
        /// <param name="type"></param>
        /// <param name="ctrlarray"></param>
        /// <returns></returns>
        public static Validation ValidateControl(ArrayList list, Control ctrl, string message, ValidationType type, ArrayList ctrlarray)
        {
            if (list != null)
            {
                // At most one entry per control is kept, so same-named controls keep theirs apart.
                // The old entry is removed first, and an empty message leaves none and returns
                // null. A null list records nothing.
                int index = 0;

                while (index < list.Count && ((Validation)list[index]).control != ctrl)
                {
                    index++;
                }

                if (index < list.Count)
                {
                    list.RemoveAt(index);
                }

                Validation val = null;
                if (!String.IsNullOrEmpty(message))
                {
                    val = new Validation(ctrl.Name, message, type, ctrlarray);
                    val.control = ctrl;
                    list.Add(val);
                }
                return val;
            }
            return null;
        }

        /// <summary>
        /// This method removes any existing validation with the same name
        /// and adds the passed validation.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        public static Validation ValidateControl(ArrayList list, Validation val)
        {
            if (list != null && val != null)
            {
                int index = ValidationIndexOf(list, val.Name);

                if (index > -1)
                {
                    list.RemoveAt(index);
                }

                // The replacement goes to the end of the list, not into the old position.
                list.Add(val);
                return val;
            }
            else
            {
                return null;
            }
        }
        #endregion

        public Validation(string name, string description, ValidationType type, ArrayList route)
		{
			validateName = name;
			validateDescription = description;
			validationType = type;
            // The route list is kept by reference, so later changes by the caller show up here.
            controlRoute = route;
		}

        public string Name
        {
            get { return validateName; }
            set { validateName = value; }
        }

        public string Description
        {
            get { return validateDescription; }
            set { validateDescription = value; }
        }

        public ArrayList Route
        {
            get { return controlRoute; }
        }

        public ValidationType Type
        {
            get { return validationType; }
            set { validationType = value; }
        }
        /// <summary>
        /// Walks the route in order. Each TabControl must be followed by the TabPage to select,
        /// which is then skipped; every other entry is focused. A TabControl must never be the last
        /// entry.
        /// </summary>
        public void IndicateControl()
        {
            for (int i = 0; i < controlRoute.Count; i++)
            {
                if (controlRoute[i] is TabControl)
                {
                    TabControl tabControl = controlRoute[i] as TabControl;
                    tabControl.SelectedTab = (TabPage)controlRoute[i + 1];
                    // this marches us down one
                    i++;
                }
                else
                {
                    ((Control)controlRoute[i]).Focus();
                }
            }
        }
	}
}

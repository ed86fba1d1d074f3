/*
 * Process-wide setup for the controls library. Initialize records the assembly that called it in
 * two caches and can also store a validation list. Release clears both caches. FindRoute builds
 * the chain of parent controls that leads to a control.
 */
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Zenvedex.Data;

namespace Zenvedex.UI.Controls.Tools {
    public static class Init {
        public static ArrayList ValidationList;

        /// <summary>
        /// The chain starts at the control just below the form. For a TextBox in a Panel on a Form,
        /// it gives [Panel, TextBox]; a control with no parent gives just itself.
        /// </summary>
        public static ArrayList FindRoute(Control ctrl) {
            if (ctrl.Parent is Form || ctrl.Parent == null) {
                return new ArrayList(new Control[] { ctrl });
            }

            ArrayList result = FindRoute(ctrl.Parent);
            result.Add(ctrl);

            return result;
        }

        public static void Initialize() {

            // GetCallingAssembly returns the assembly of the code that called Initialize, not this
            // library.
            DeltaFieldCache.CallingAssembly = Assembly.GetCallingAssembly();
            LookUpCache.CallingAssembly = Assembly.GetCallingAssembly();
        }

        public static void Initialize(ArrayList list) {

            ValidationList = list;
            DeltaFieldCache.CallingAssembly = Assembly.GetCallingAssembly();
            LookUpCache.CallingAssembly = Assembly.GetCallingAssembly();
        }

        public static void Release() {
            DeltaFieldCache.Release();
            LookUpCache.Release();
        }

    }

}

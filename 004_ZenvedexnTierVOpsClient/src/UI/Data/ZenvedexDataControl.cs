/*
 * Binds a user control to one related object or collection of its EditValue. Setting EditValue
 * reads values into the control, and validation writes them back, except at design time. The
 * static MergeDataList helpers refill a BindingSource, optionally filtered, from the collection
 * that ObjFunctions finds on a parent object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenvedex.nTier.VOps.Client.Runtime;
using Zenvedex.nTier.VOps.Client.UI.Tools;
using System.ComponentModel;
using ZenvedexBindingSource = Zenvedex.UI.Data.ZenvedexBindingSource;

namespace Zenvedex.nTier.VOps.Client.UI.Data
{
	public partial class ZenvedexDataControl : ZenvedexUserControl
	{
		/// <summary>
		/// Values are written before base validation runs, so validating handlers see the edited
		/// object already updated.
		/// </summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			if (!DesignTime.IsDesignTime)
				WriteValues(EditValueObject);
			base.OnValidating(e);
		}

        public ZenvedexDataControl()
        {

        }

		public override object EditValue
		{
			get
			{
				return base.EditValue;
			}
			set
			{
				base.EditValue = value;
				// The base value is stored first, because EditValueObject resolves from it.
				ReadValues(EditValueObject);
			}
		}


		/// <summary>
		/// Resolves the object to edit: a single related object through its accessor property, or
		/// the list itself for a collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected object EditValueObject
		{
			get
			{
				try
				{
					if (base.EditValue == null)
						throw new ValueNotSetException(this, "has not been set!", "EditValue");
					ObjFunctions objFuncs = ObjFunctions.GetFunctions(base.EditValue, EditValueObjectType);

					if (objFuncs.ObjectAccessor != null)
						return objFuncs.ObjectAccessor.GetValue(base.EditValue,null);
					else
						return objFuncs.ListValue(base.EditValue);
				}
				catch (ArgumentNullException ex)
				{
					// When no relationship properties exist but EditValue already has exactly the
					// target type, it is edited directly; otherwise the lookup failure is wrapped.
					if (base.EditValue.GetType() == EditValueObjectType) return base.EditValue;
					throw new ZenvedexException("EditValueObject not set. Please see inner exception.", ex);
				}
			}
		}

		protected internal static void MergeDataList<T>(object fromObj, BindingSource bindingSource)
		{
			MergeDataList<T>(fromObj, bindingSource, null);
		}

		protected internal delegate bool MustAddObject(object obj, BindingSource bindingSource);

		protected internal static void MergeDataList<T>(object fromObj, BindingSource bindingSource, MustAddObject checkCondition)
		{
			MergeDataList(typeof(T), fromObj, bindingSource, checkCondition);
		}

		protected internal static void MergeDataList(Type editType, object fromObj, BindingSource bindingSource)
		{
			MergeDataList(editType, fromObj, bindingSource, null);
		}

		/// <summary>
		/// editType must name a collection relationship on fromObj's type. Binding stays suspended
		/// while the list is cleared and refilled, and ResetBindings(false) then refreshes bound
		/// controls once. A null fromObj leaves the source empty with no DataParent. checkCondition
		/// receives each item along with the partly filled source, so it can compare against items
		/// already added.
		/// </summary>
		protected internal static void MergeDataList(Type editType, object fromObj,BindingSource bindingSource, MustAddObject checkCondition)
		{
			bindingSource.SuspendBinding();
			bindingSource.Clear();
			if (fromObj != null)
			{
                if (bindingSource is ZenvedexBindingSource)
                {
                    (bindingSource as ZenvedexBindingSource).DataParent = fromObj;
                }

				System.Collections.IList list = ObjFunctions.GetFunctions(fromObj, editType).ListValue(fromObj);
				foreach (object val in list)
				{
					if (checkCondition == null || checkCondition(val, bindingSource))
						bindingSource.Add(val);
				}
			}
			else if (bindingSource is ZenvedexBindingSource)
			{
				(bindingSource as ZenvedexBindingSource).DataParent = null;
			}
			bindingSource.ResumeBinding();
			bindingSource.ResetBindings(false);
		}

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMain)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControlMain
            // 
            this.groupControlMain.Size = new System.Drawing.Size(150, 150);
            // 
            // ZenvedexDataControl
            // 
            this.Name = "ZenvedexDataControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMain)).EndInit();
            this.ResumeLayout(false);

        }
	}
}

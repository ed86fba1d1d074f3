/*
 * Extends a DevExpress memo editor so that it can be bound to a DeltaField database entry and also
 * serve as an embedded cell editor in a C1 FlexGrid. Setting FieldId, or creating the handle
 * (through Initialise and RefreshFieldInfo), loads the field info once a logon is established.
 * That info then sets the maximum length, whether the control may be empty, whether it is enabled,
 * and its note. The valid flag is shared state, written by OnValidating and by the Text setter. It
 * feeds the mandatory marker and the shared validation list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using Zenvedex.nTier.VOps.Client.UI.Controls.Tools;
using Zenvedex.nTier.VOps.Client.Runtime;
using Zenvedex.nTier.VOps.Client.Runtime.Tools;
using Zenvedex.nTier.VOps.Client.Data;
using FieldDebug = Zenvedex.UI.Controls.FieldDebug;
using MandatoryProvider = Zenvedex.UI.Controls.Tools.MandatoryProvider;
using NoteProvider = Zenvedex.UI.Controls.Tools.NoteProvider;
using Init = Zenvedex.UI.Controls.Tools.Init;
using Validation = Zenvedex.Runtime.Tools.Validation;
using ValidationType = Zenvedex.Runtime.Tools.ValidationType;

namespace Zenvedex.nTier.VOps.Client.UI.Controls
{
	public class MemoEdit : DevExpress.XtraEditors.MemoEdit, IDeltaField, IZenvedexControl, C1.Win.C1FlexGrid.IC1EmbeddedEditor
		{
		internal DeltaField deltaFieldInfo = null;
		private FieldDebug fielddebug = null;
		private bool isEmptyAllowed;
		private int deltaFieldId; // What is pointed to by this ID
		private bool valid;

		public MemoEdit()
			{
			isEmptyAllowed = true;
			deltaFieldId = 0;

			valid = false;
			}

		[Browsable(false)]
		public virtual bool Valid
			{
			get { return valid;  }
			}

		protected override void OnHandleCreated(EventArgs e)
			{
			base.OnHandleCreated(e);
			Initialise();
			}

		[Browsable(true), Category("IDeltaField"), Description("Maps the control to an entry the DeltaField table"), DefaultValue(0)]
		public int FieldId
			{
			get
				{
				return deltaFieldId;
				}

			set
				{
				deltaFieldId = value;
				// Loads the field info only the first time, and only after logon. A later change
				// of id is not reloaded here, and an id of 0 loads nothing.
				if ((deltaFieldInfo == null) && Database.Logon.Logon.Established)
					{
					if (deltaFieldId != 0)
						{
						deltaFieldInfo = new DeltaField(deltaFieldId);
						this.Properties.MaxLength = FieldSize;
						}
					}
				}
			} // Field_ID


		[Browsable(false)]
		public int FieldSize { get { return deltaFieldInfo.FieldSize; }}

		[Browsable(false)]
		public int HelpContext { get { return 0; }}

		[Browsable(false)]
		public bool IsEmpty { get { return (Text.Trim().Length == 0);}}

		[Category("Behavior"), Description("Can the control be empty?"), DefaultValue(true)]
		public bool EmptyAllowed
			{
			get
				{
				return isEmptyAllowed;
				}

			set
				{
				// A mandatory field always stays non-empty: setting true on a mandatory field
				// still stores false.
				if (deltaFieldInfo != null)             // Overriding EmptyAllowed if database says mandatory field
					{
					isEmptyAllowed = value && !(deltaFieldInfo.Mandatory);
					}
				else
					{
					isEmptyAllowed = value;
					}
				} // Set
			}


		public bool UserMandatory { get { return ((deltaFieldInfo != null) && (deltaFieldInfo.Mandatory == true)); } }

		public void Initialise()
			{
			RefreshFieldInfo();
			}

		// C1EmbeddedEditor Interface:
		public virtual string C1EditorFormat(object value, string mask)
			{
			return value.ToString();
			}

		public virtual System.Drawing.Design.UITypeEditorEditStyle C1EditorGetStyle()
			{
			return UITypeEditorEditStyle.None;
			}

		public virtual object C1EditorGetValue()
			{
			return Text;
			}

		public virtual void C1EditorInitialize(object value, System.Collections.IDictionary editorAttributes)
			{
			Text = Convert.ToString(value);
			}

		public virtual bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
			{
			// Only Tab ends grid editing; any other key, Enter included, leaves the memo in edit
			// mode.
			if (e.KeyCode == Keys.Tab) return true;

			return false;
			}

		public virtual void C1EditorUpdateBounds(Rectangle rc)
			{
			// Height is not set, so the editor keeps its own height rather than the cell's.
			Top = rc.Top;
			Left = rc.Left;
			Width = rc.Width;
			}

		public virtual bool C1EditorValueIsValid()
			{
			return true;
			}

		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
			{
			base.OnValidating(e);
			string errorMessage;
			ArrayList list;
			// Skips the mandatory check when the base handler has already cancelled validation.
			if (!e.Cancel)
				{
				if (!EmptyAllowed && IsEmpty)
					{
					MandatoryProvider.SetError(this, "Mandatory field");

					errorMessage = "Mandatory field";
					// A failure passes the control's route to the validation list, while a pass
					// passes null.
					list = Init.FindRoute(this);
					Validation.ValidateControl(Init.ValidationList, this, errorMessage, ValidationType.Mandatory, list);
					valid = false;
					}
				else
					{
					MandatoryProvider.SetError(this, string.Empty);

					errorMessage = string.Empty;
					Validation.ValidateControl(Init.ValidationList, this, errorMessage, ValidationType.Mandatory, null);
					valid = true;
					}
				}
			}

		protected override void OnMouseHover(EventArgs e)
			{
			if(Zenvedex.nTier.VOps.Client.Data.Obsolete.DebugControl.DebugFieldsSwitch.Enabled == true)
				{
				fielddebug = FieldDebug.ShowFieldTip(this);
				}
			base.OnMouseHover(e);
			}

		protected override void OnMouseLeave(EventArgs e)
			{
			// Closes the debug tip that OnMouseHover opened when the debug switch was on.
			if(fielddebug != null)
				{
				fielddebug.Close();
				}
			base.OnMouseLeave(e);
			}

		protected override void OnPaint(PaintEventArgs e)
			{
			base.OnPaint(e);
			}

		protected override void OnPaintBackground(PaintEventArgs pevent)
			{
			base.OnPaintBackground(pevent);
			}

		public virtual void RefreshFieldInfo()
			{
			if (Database.Logon.Logon.Established)
				{
				if (FieldId != 0)
					{
					deltaFieldInfo = new DeltaField(FieldId);
					deltaFieldId = FieldId;

					this.Properties.MaxLength = FieldSize;
					// Can only tighten the rule: once isEmptyAllowed is false, a refresh never
					// sets it back to true.
					isEmptyAllowed = isEmptyAllowed && !deltaFieldInfo.Mandatory;

					// A disabled field returns early, so it gets no note and no initial
					// validation.
					if (deltaFieldInfo.Disabled)
						{
						Enabled = false;
						return;
						}

					if (!string.IsNullOrEmpty(deltaFieldInfo.Notes))
						{
						NoteProvider.SetError(this, deltaFieldInfo.Notes);
						}

					if ((deltaFieldInfo != null) && (deltaFieldInfo.Mandatory))
						{
						// Runs validation at once, so an empty mandatory field shows its marker
						// before the user touches it.
						OnValidating(new CancelEventArgs(false));
						}
					}
				}
			}

		protected override void OnEnabledChanged(EventArgs e)
			{
			base.OnEnabledChanged(e);
			}

		public override string Text
			{
			get
				{
				return base.Text;
				}
			set
				{
				base.Text = value;
				// Before field info is loaded, setting Text leaves valid unchanged.
				if (deltaFieldInfo != null)
					{
					// Non-empty text runs full validation, while empty text only sets valid from
					// EmptyAllowed and does not touch the marker or the validation list.
					if ((value != null) && (!string.IsNullOrEmpty(value.ToString())))
						{
						OnValidating(new CancelEventArgs(false));
						}
					else if(EmptyAllowed == false)
						{
						valid = false;
						}
					else
						{
						valid = true;
						}
					}
				}
			}
		}
	}

/*
 * Holds the metadata for one numbered field: size, decimal places, lookup reference, type, notes,
 * and separate system and user flags for mandatory and disabled. The id constructor fills every
 * value from the entry DeltaFieldCache returns. The parameterless constructor leaves everything at
 * defaults, to be set by hand. Mandatory and Disabled are each the OR of their system and user
 * flags. The four flag setters show a message box when a change would make a field both mandatory
 * and disabled, but they store the new value anyway.
 */
using System;
using Zenvedex.nTier.Framework.Shared;
using System.Globalization;
using System.Windows.Forms;

namespace Zenvedex.nTier.VOps.Client.Data
{
    public class DeltaField
    {
        private int fieldId;
        private int fieldSize;
        private int fieldDecPlaces;
        private int fieldLookupRef;
        private int fieldType;

        private bool systemMandatory;
        private bool userMandatory;
        private bool systemDisabled;
        private bool userDisabled;
        private string notes;

        public DeltaField()
        {
        }

        public DeltaField(int id)
        {
            this.fieldId = id;

            // The cached entry's private fields can be read here because it is the same class.
            // FieldId is not copied from it, since it was already set from the argument.
            DeltaField d = DeltaFieldCache.GetFieldInfo(id);
            if (d != null)
            {
                this.fieldSize = d.fieldSize;
                this.fieldDecPlaces = d.fieldDecPlaces;
                this.fieldLookupRef = d.fieldLookupRef;
                this.fieldType = d.fieldType;

                this.systemMandatory = d.systemMandatory;
                this.userMandatory = d.userMandatory;
                this.systemDisabled = d.systemDisabled;
                this.userDisabled = d.userDisabled;
                this.notes = d.notes;
            }
            else
            {
                // An id with no cache entry ends construction with ArgumentNullException naming
                // id, so no half-filled instance is returned.
                throw new ArgumentNullException("id");
            }
        }

        public int FieldId
        {
            get { return fieldId; }
            set { fieldId = value; }
        }

        public int FieldSize
        {
            get { return fieldSize; }
            set { fieldSize = value; }
        }

        public int DecimalPlaces
        {
            get { return fieldDecPlaces; }
            set { fieldDecPlaces = value; }
        }

        public int LookupReference
        {
            get { return fieldLookupRef; }
            set { fieldLookupRef = value; }
        }

        /// <summary>
        /// True if either flag is set. The separate flags have no getters, so callers see only this
        /// combined value.
        /// </summary>
        public bool Mandatory
        {
            get {  return systemMandatory || userMandatory; }
        }

        public int FieldType
        {
            get { return fieldType; }
            // Only code in the same assembly can change the type. Outside code can only read it.
            internal set { fieldType = value; }
        }
        public bool Disabled
        {
            get { return systemDisabled || userDisabled; }
        }

        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        /// <summary>
        /// Write-only. The check reads Disabled before storing. So setting true on a disabled field
        /// warns with the id in invariant-culture digits, for example "Field 42 cannot be both
        /// Mandatory and Disabled...", and then sets the flag regardless. Setting false never
        /// warns.
        /// </summary>
        public bool SystemMandatory
        {
            set
            {
                if (this.Disabled)
                {
                    if (value)
                    {
                        MessageBox.Show("Field " + this.fieldId.ToString(CultureInfo.InvariantCulture) + " cannot be both Mandatory and Disabled. Please note this number and contact " +
                                        "Northwind VesselOps" + " Support.");
                    }
                }
                this.systemMandatory = value;
            }
        }

        public bool UserMandatory
        {
            set 
            {
                if (this.Disabled)
                {
                    if (value)
                    {
                        MessageBox.Show("Field " + this.fieldId.ToString(CultureInfo.InvariantCulture) + " cannot be both Mandatory and Disabled. Please note this number and contact " +
                                        "Northwind VesselOps" + " Support.");
                    }
                }
                this.userMandatory = value; 
            }
        }

        /// <summary>
        /// Mirrors the mandatory setters: it warns when disabling a field that is already mandatory
        /// by either flag, then stores the value. Each side checks the other, so the warning
        /// appears whichever flag is set second.
        /// </summary>
        public bool SystemDisabled
        {
            set 
            {
                if (this.Mandatory)
                {
                    if (value)
                    {
                        MessageBox.Show("Field " + this.fieldId.ToString(CultureInfo.InvariantCulture) + " cannot be both Mandatory and Disabled. Please note this number and contact " +
                                        "Northwind VesselOps" + " Support.");
                    }
                }
                this.systemDisabled = value; 
            }
        }

        public bool UserDisabled
        {
            set 
            {
                if (this.Mandatory)
                {
                    if (value)
                    {
                        MessageBox.Show("Field " + this.fieldId.ToString(CultureInfo.InvariantCulture) + " cannot be both Mandatory and Disabled. Please note this number and contact " +
                                        "Northwind VesselOps" + " Support.");
                    }
                }
                this.userDisabled = value; 
            }
        }
    }
}

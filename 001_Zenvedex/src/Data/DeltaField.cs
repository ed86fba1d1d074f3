/*
 * Holds one field's definition (size, decimal places, lookup reference, type, notes and four
 * mandatory/disabled flags) and can fill itself from DeltaFieldCache when given an id. The id
 * constructor asks the cache for a fresh instance and copies every private field out of it. The
 * flag setters only warn about a field being both mandatory and disabled. Each shows a message box
 * when the new flag would make the field both, then stores the value anyway, so the order in which
 * flags are set decides when the warning appears.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace Zenvedex.Data
{
    /// <summary>
    /// Type representing a field definition
    /// </summary>
    public class DeltaField
    {
        private int fieldId;
        private int fieldSize;
        private int fieldDecPlaces;
        private int fieldLookupRef;
        private int fieldType;
        /// <summary>
        /// The two mandatory and two disabled flags have setters only; outside code reads them
        /// through the combined Mandatory and Disabled properties.
        /// </summary>
        private bool systemMandatory;
        private bool userMandatory;
        private bool systemDisabled;
        private bool userDisabled;
        private string notes;

        /// <summary>
        /// DeltaFieldCache uses this constructor and then fills the object through the setters;
        /// until then every field keeps its default (0, false or null).
        /// </summary>
        public DeltaField()
        {
        }

        /// <summary>
        /// GetFieldInfo creates the cache singleton on its first call, so this constructor can
        /// trigger a full database load or a single-row read.
        /// </summary>
        public DeltaField(int id)
        {
            fieldId = id;


            //Search the cache
            DeltaField t = DeltaFieldCache.GetFieldInfo(id);
            // The cache returns a separate instance, so its fields are copied here one by one;
            // fieldId comes from the argument, not from t.
            if (t != null)
            {
                fieldSize = t.fieldSize;
                fieldDecPlaces = t.fieldDecPlaces;
                fieldLookupRef = t.fieldLookupRef;
                fieldType = t.fieldType;
                systemMandatory = t.systemMandatory;
                userMandatory = t.userMandatory;
                systemDisabled = t.systemDisabled;
                userDisabled = t.userDisabled;
                notes = t.notes;
            }
            else
            {
                // An id that neither the cache nor the database knows ends construction with
                // ArgumentNullException naming "id".
                throw new ArgumentNullException("id");
            }
        }

        /// <summary>
        /// Field ID
        /// </summary>
        public int FieldId
        {
            get
            {
                return fieldId;
            }
            set
            {
                fieldId = value;
            }
        }

        /// <summary>
        /// Field Size
        /// </summary>
        public int FieldSize
        {
            get
            {
                return fieldSize;
            }
            set
            {
                fieldSize = value;
            }
        }

        /// <summary>
        /// Num Decimal Places
        /// </summary>
        public int DecimalPlaces
        {
            get
            {
                return fieldDecPlaces;
            }
            set
            {
                fieldDecPlaces = value;
            }
        }

        /// <summary>
        /// LookUpReference
        /// </summary>
        public int LookupReference
        {
            get
            {
                return fieldLookupRef;
            }
            set
            {
                fieldLookupRef = value;
            }
        }

        /// <summary>
        /// Checks "SystemMandatory" or "UserMandatory".
        /// When a Field is Mandatory, it must be set or the action will be denied.
        /// </summary>
        public bool Mandatory
        {
            get
            {
                // True when either source sets it; for example, systemMandatory false and
                // userMandatory true gives true.
                return (systemMandatory || userMandatory);
            }
        }

        /// <summary>
        /// Type
        /// </summary>
        public int FieldType
        {
            get
            {
                return fieldType;
            }
            // Only code in this assembly, such as the cache, can change the type.
            internal set
            {
                fieldType = value;
            }
        }

        /// <summary>
        /// Checks "SystemDisabled" or "UserDisabled".
        /// When a Field is disabled, the field must not contain a value. The value will be cleared.
        /// </summary>
        public bool Disabled
        {
            get
            {
                return (systemDisabled || userDisabled);
            }
        }

        /// <summary>
        /// Field Notes
        /// </summary>
        public string Notes
        {
            get
            {
                return notes;
            }
            set
            {
                notes = value;
            }
        }

        /// <summary>
        /// System Mandatory
        /// </summary>
        public bool SystemMandatory
        {
            set
            {
                // The combined Disabled flag is checked before the value is stored; the warning
                // does not block the assignment, and setting false never warns.
                if (this.Disabled && value == true)
                    MessageBox.Show("Field " + fieldId.ToString(CultureInfo.InvariantCulture) 
                        + " cannot be both Mandatory and Disabled. Please note this number and contact Fabrikam VesselOps Support.");

                systemMandatory = value;
            }
        }

        /// <summary>
        /// User Mandatory
        /// </summary>
        public bool UserMandatory
        {
            set
            {
                if (this.Disabled && value == true)
                    MessageBox.Show("Field " + fieldId.ToString(CultureInfo.InvariantCulture) 
                        + " cannot be both Mandatory and Disabled. Please note this number and contact Fabrikam VesselOps Support.");
                userMandatory = value;
            }
        }

        /// <summary>
        /// System Disabled
        /// </summary>
        public bool SystemDisabled
        {
            set
            {
                // The check is mirrored from the mandatory setters. For example, with
                // userMandatory already true, setting SystemDisabled to true shows the warning and
                // still leaves both Mandatory and Disabled true.
                if (this.Mandatory && value == true)
                    MessageBox.Show("Field " + fieldId.ToString(CultureInfo.InvariantCulture) 
                        + " cannot be both Mandatory and Disabled. Please note this number and contact Fabrikam VesselOps Support.");
                systemDisabled = value;
            }
        }


        /// <summary>
        /// User Disabled
        /// </summary>
        public bool UserDisabled
        {
            set
            {
                if (this.Mandatory && value == true)
                    MessageBox.Show("Field " + fieldId.ToString(CultureInfo.InvariantCulture) 
                        + " cannot be both Mandatory and Disabled. Please note this number and contact Fabrikam VesselOps Support.");
                userDisabled = value;
            }
        }
    }
}

/*
 * Field descriptors identified by id and size, with variants adding a lookup reference or a count
 * of decimal places.
 */
namespace Zenvedex.UI.Controls.Tools
{
    public interface IDeltaField
    {
        int FieldId {get; set;}
        int FieldSize {get;}
    }

    public interface ILookupDeltaField : IDeltaField
    {
        int LookupRef {get;}
    }

    public interface INumericDeltaField : IDeltaField
    {
        int DecimalPlaces {get;}
    }
}

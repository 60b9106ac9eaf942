/*
 * Column value kinds, numbered from 1, so the default value 0 matches no member.
 */
namespace ColumnTypes
{
    public enum ColumnType
    {
        StringType = 1,
        NumberType = 2,
        DateType = 3,
        StringInvertType = 4,
        NumberStringMix = 5,
        ByteSize = 6
    }
}

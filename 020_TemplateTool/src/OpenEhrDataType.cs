/*
 * Lists the openEHR data value types, with NotSet first.
 */
namespace TemplateTool
{
    public enum openEhrDataType
    {
        /// <summary>
        /// NotSet has the value zero, so an unassigned field of this type reads as NotSet.
        /// </summary>
        NotSet,
        DV_TEXT,
        DV_CODED_TEXT,
        DV_BOOLEAN,
        DV_INTERVAL,
        DV_DURATION,
        DV_QUANTITY,
        DV_DATE,
        DV_DATE_TIME,
        DV_TIME,
        DV_COUNT,
        DV_RATIO,
        DV_IDENTIFIER,
        DV_ANY,
        DV_MULTI_MEDIA,
        DV_URI,
        DV_ORDINAL,
        DV_STATE,
        DV_PARSABLE
    }
}

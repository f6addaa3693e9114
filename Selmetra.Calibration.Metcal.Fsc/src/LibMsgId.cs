namespace Selmetra.Calibration.Metcal.Fsc
{
    /// <summary>
    /// Message ids that LibUtil reports through LibMsg; each is the LibErr code of that error.
    /// </summary>
    public enum LibMsgId
    {
        LIB_PostTestErr_ParaTypeUnmatched = LibErr.E_LIB_TYPE_MATCH,
        LIB_IsCustErr_PairExpErr = LibErr.E_LIB_QUOTES,
        LIB_IsCustErr_KeyWordMatchErr = LibErr.E_LIB_KEY_WORD,
        LIB_IsCustErr_OverSizeErr = LibErr.E_LIB_VAR_LONG,
    }
}

namespace GALRAVIO.Models
{
    /// <summary>
    /// What the temperature compensation tab is doing: generating coefficients (the fits and
    /// residuals are drawn) or monitoring the compensated reading.
    /// </summary>
    public enum eGC_TabMode
    {
        TCC_COEFF,
        TCC_MONITOR
    }
}

namespace Selratia.Produce.ProductionAssessment.Domain.Enums
{
    /// <summary>
    /// Values from the entity illuminant_observer.
    /// </summary>
    public enum IlluminantObserverEnum
    {
        /// <summary>
        /// D65 illuminant with under the 10° observer.
        /// </summary>
        D65Ten,
        /// <summary>
        /// D50 illuminant with under the 10° observer.
        /// </summary>
        D50Ten,
        /// <summary>
        /// D55 illuminant with under the 10° observer.
        /// </summary>
        D55Ten,
        /// <summary>
        /// D75 illuminant with under the 10° observer.
        /// </summary>
        D75Ten,
        /// <summary>
        /// D65 illuminant with under the 2° observer.
        /// </summary>
        D65Two,
        /// <summary>
        /// D50 illuminant with under the 2° observer.
        /// </summary>
        D50Two,
        /// <summary>
        /// D55 illuminant with under the 2° observer.
        /// </summary>
        D55Two,
        /// <summary>
        /// D75 illuminant with under the 2° observer.
        /// </summary>
        D75Two,
        /// <summary>
        /// D65 UV-Cut illuminant with under the 2° observer.
        /// </summary>
        D65UvCutTwo,
        /// <summary>
        /// D65 UV-Cut illuminant with under the 10° observer.
        /// </summary>
        D65UvCutTen,
        /// <summary>
        /// A illuminant with under the 2° observer.
        /// </summary>
        ATwo,
        /// <summary>
        /// A illuminant with under the 10° observer.
        /// </summary>
        ATen,
        /// <summary>
        /// C illuminant with under the 2° observer.
        /// </summary>
        CTwo,
        /// <summary>
        /// C illuminant with under the 10° observer.
        /// </summary>
        CTen,
        /// <summary>
        /// F2 illuminant with under the 2° observer.
        /// </summary>
        F2Two,
        /// <summary>
        /// F2 illuminant with under the 10° observer.
        /// </summary>
        F2Ten,
        /// <summary>
        /// F7 illuminant with under the 2° observer.
        /// </summary>
        F7Two,
        /// <summary>
        /// F7 illuminant with under the 10° observer.
        /// </summary>
        F7Ten,
        /// <summary>
        /// F11 illuminant with under the 2° observer.
        /// </summary>
        F11Two,
        /// <summary>
        /// F11 illuminant with under the 10° observer.
        /// </summary>
        F11Ten,
        /// <summary>
        /// Na illuminant with under the 2° observer.
        /// </summary>
        NaTwo,
        /// <summary>
        /// Na illuminant with under the 10° observer.
        /// </summary>
        NaTen,
        /// <summary>
        /// UL30 illuminant with under the 2° observer.
        /// </summary>
        Ul30Two,
        /// <summary>
        /// UL30 illuminant with under the 10° observer.
        /// </summary>
        Ul30Ten,
        /// <summary>
        /// LEDB1 illuminant with under the 10° observer.
        /// </summary>
        LedB1Ten,
        /// <summary>
        /// LEDB1 illuminant with under the 2° observer.
        /// </summary>
        LedB1Two,
        /// <summary>
        /// LEDB2 illuminant with under the 10° observer.
        /// </summary>
        LedB2Ten,
        /// <summary>
        /// LEDB2 illuminant with under the 2° observer.
        /// </summary>
        LedB2Two,
        /// <summary>
        /// LEDB3 illuminant with under the 10° observer.
        /// </summary>
        LedB3Ten,
        /// <summary>
        /// LEDB3 illuminant with under the 2° observer.
        /// </summary>
        LedB3Two,
        /// <summary>
        /// LEDB4 illuminant with under the 10° observer.
        /// </summary>
        LedB4Ten,
        /// <summary>
        /// LEDB4 illuminant with under the 2° observer.
        /// </summary>
        LedB4Two,
        /// <summary>
        /// LEDB5 illuminant with under the 10° observer.
        /// </summary>
        LedB5Ten,
        /// <summary>
        /// LEDB5 illuminant with under the 2° observer.
        /// </summary>
        LedB5Two,
        /// <summary>
        /// LEDBH1 illuminant with under the 10° observer.
        /// </summary>
        LedBh1Ten,
        /// <summary>
        /// LEDBH1 illuminant with under the 2° observer.
        /// </summary>
        LedBh1Two,
        /// <summary>
        /// LEDRGB1 illuminant with under the 10° observer.
        /// </summary>
        LedRgb1Ten,
        /// <summary>
        /// LEDRGB1 illuminant with under the 2° observer.
        /// </summary>
        LedRgb1Two,
        /// <summary>
        /// LEDV1 illuminant with under the 10° observer.
        /// </summary>
        LedV1Ten,
        /// <summary>
        /// LEDV1 illuminant with under the 2° observer.
        /// </summary>
        LedV1Two,
        /// <summary>
        /// LEDV2 illuminant with under the 10° observer.
        /// </summary>
        LedV2Ten,
        /// <summary>
        /// LEDV2 illuminant with under the 2° observer.
        /// </summary>
        LedV2Two,
        /// <summary>
        /// Horizon illuminant with under the 10° observer.
        /// </summary>
        HorizonTen,
        /// <summary>
        /// Horizon illuminant with under the 2° observer.
        /// </summary>
        HorizonTwo,
        A,
    }
}

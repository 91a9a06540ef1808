/*
 * Wraps an illuminant/observer value as a persisted domain object and keeps process-wide static
 * settings for the default, RGB and two index illuminant/observers.
 */
namespace Selratia.ColorHub.Domain.ColorAggregate;

public class IlluminantObserver : DomainObject
{
    public IlluminantObserver()
    {
    }

    public IlluminantObserver(Guid id, IlluminantObserverEnum illuminantObserver) : base(id)
    {
        IlluminantObserverEnum = illuminantObserver;
    }

    public IlluminantObserver(IlluminantObserverEnum illuminantObserver) : this(SequentialGuidCreatorStatic.NewGuid(), illuminantObserver)
    {
    }

    public IlluminantObserverEnum IlluminantObserverEnum { get; set; }

    /// <summary>
    /// These statics are shared by every caller and thread, and until assigned they hold the enum's
    /// zero value. CreateDefault, CreateForRgb and ShadeColor read them at call time, so changing
    /// them affects every object created afterwards.
    /// </summary>
    public static IlluminantObserverEnum Default { get; set; }
    public static IlluminantObserverEnum Rgb { get; set; }
    public static IlluminantObserverEnum Index1 { get; set; }
    public static IlluminantObserverEnum Index2 { get; set; }

    public static IlluminantObserver CreateDefault()
    {
        return new IlluminantObserver(Default);
    }

    public static IlluminantObserver CreateForRgb()
    {
        return new IlluminantObserver(Rgb);
    }
}

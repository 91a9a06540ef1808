/*
 * Stores the live view window's position and size in the spectrometer settings of the IUserState
 * that the object factory creates on each call. Reading returns only X and Y, while writing stores
 * all four values.
 */
using System;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Forms.Services;

public class LiveViewPositionPersistence
{
    private readonly IObjectFactory objectFactory;

    public LiveViewPositionPersistence(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Both values are null when the user state has no spectrometer settings, so callers must
    /// handle a missing position.
    /// </summary>
    public Tuple<int?, int?> GetLiveViewPosition()
    {
        var spectrometerSettings = this.objectFactory.Create<IUserState>()
            .SpectrometerSettings;
        return new Tuple<int?, int?>(
            spectrometerSettings?.LiveViewPositionX,
            spectrometerSettings?.LiveViewPositionY
        );
    }

    public void SetLiveViewPosition(int x, int y, int width, int height)
    {
        var spectrometerSettings = this.objectFactory.Create<IUserState>()
            .SpectrometerSettings;
        // Without settings the values are dropped; no settings object is created to hold them.
        if (spectrometerSettings == null)
        {
            return;
        }

        spectrometerSettings.LiveViewPositionX = x;
        spectrometerSettings.LiveViewPositionY = y;
        spectrometerSettings.LiveViewWidth = width;
        spectrometerSettings.LiveViewHeight = height;
    }
}

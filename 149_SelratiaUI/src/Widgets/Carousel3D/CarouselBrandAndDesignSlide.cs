/*
 * Represents a carousel slide whose image comes from the brand-and-design service. The constructor
 * stores the image id and caption and sets bg and text to empty strings. InitAsync must be awaited
 * before src holds anything: it fetches the image as base64 and prefixes it with "data:". If
 * loading is cancelled or fails for any other reason, the problem is logged and src becomes an
 * empty string, so the slide shows no image instead of throwing.
 */
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.Widgets.Carousel3D.Interface;
using Selratia.Framework.Interfaces;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace Selratia.Ui.Widgets.Carousel3D
{
    public class CarouselBrandAndDesignSlide : NotifyingObject, ICarouselSlide
    {
        private readonly IBrandAndDesignService brandAndDesignService;
        private readonly IColibriLogger logger;

        private readonly Guid imageOid;
        private string imageBase64;

        public CarouselBrandAndDesignSlide(IBrandAndDesignService brandAndDesignService, IColibriLogger logger, Guid imageOid, string caption)
        {
            this.brandAndDesignService = brandAndDesignService;
            this.logger = logger;
            this.imageOid = imageOid;
            this.caption = caption;

            bg = string.Empty;
            text = string.Empty;
        }

        public async Task InitAsync(CancellationToken ct)
        {
            await LoadImageAsync(ct);
        }

        /// <summary>
        /// Stays null until InitAsync has run, because imageBase64 is only assigned in
        /// LoadImageAsync.
        /// </summary>
        public string src => imageBase64;

        /// <summary>
        /// OperationCanceledException is caught before the general Exception so that a cancelled
        /// load is logged at debug level rather than as an error.
        /// </summary>
        private async Task LoadImageAsync(CancellationToken ct = default)
        {
            try
            {
                string base64Image = await brandAndDesignService.GetBase64ImageAsync(imageOid, ct).ConfigureAwait(false);
                imageBase64 = $"data:{base64Image}";
            }
            catch (OperationCanceledException)
            {
                logger.Debug("image loading was cancelled.");
                imageBase64 = "";
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Error: '{0}'.", ex);
                imageBase64 = "";
            }
        }

        private string privateBg;
        public string bg
        {
            get => privateBg;
            private set => SetValue(ref privateBg, value);
        }

        private string privateCaption;
        public string caption
        {
            get => privateCaption;
            private set => SetValue(ref privateCaption, value);
        }

        private string privateText;
        public string text
        {
            get => privateText;
            private set => SetValue(ref privateText, value);
        }
    }
}

using Selratia.Domain.Abstractions.Notification;

namespace Selratia.Ui.Widgets.Carousel3D.options
{
    /// <summary>
    /// Carousel settings passed to the client carousel. Property names stay lowercase, which is
    /// likely so they match the client option keys.
    /// </summary>
    public class CarouselOptions : NotifyingObject
    {
        private string privateSourceProp;
        /// <summary>
        /// if sourceProp is defined then this property is used as source for the slides instead of
        /// background. The controller takes the slides via sourceProp from a given item in
        /// controllers.slides.
        /// </summary>
        public string sourceProp
        {
            get => privateSourceProp;
            set => SetValue(ref privateSourceProp, value);
        }

        private int privateVisible;
        /// <summary>
        /// The default amount of visible slides in the 3d-view
        /// </summary>
        public int visible
        {
            get => privateVisible;
            set => SetValue(ref privateVisible, value);
        }

        private int privatePerspective;
        /// <summary>
        /// This defines the perspective angle. The slides right and left can be rotated by this
        /// angle (from -angle to +angle). In rtl mode there is no negative angle.
        /// </summary>
        public int perspective
        {
            get => privatePerspective;
            set => SetValue(ref privatePerspective, value);
        }

        private int privateStartSlide;
        /// <summary>
        /// index of the slide which has to be shown first
        /// </summary>
        public int startSlide
        {
            get => privateStartSlide;
            set => SetValue(ref privateStartSlide, value);
        }

        private int privateBorder;
        /// <summary>
        /// defines the border of the 3d-view. Depending on the setting of the direction this setting
        /// creates a border on the bottom or on the left side of the 3d-view.
        /// </summary>
        public int border
        {
            get => privateBorder;
            set => SetValue(ref privateBorder, value);
        }

        private string privateDir;
        /// <summary>
        /// The direction of the 3d-view, e.g. "ltr" or "rtl".
        /// </summary>
        public string dir
        {
            get => privateDir;
            set => SetValue(ref privateDir, value);
        }

        private int privateWidth;
        /// <summary>
        /// width of the 3d-view in pixel
        /// </summary>
        public int width
        {
            get => privateWidth;
            set => SetValue(ref privateWidth, value);
        }

        private int privateHeight;
        /// <summary>
        /// height of the 3d-view in pixel
        /// </summary>
        public int height
        {
            get => privateHeight;
            set => SetValue(ref privateHeight, value);
        }

        private int privateSpace;
        /// <summary>
        /// space between slides in pixel
        /// </summary>
        public int space
        {
            get => privateSpace;
            set => SetValue(ref privateSpace, value);
        }

        private int privateAutoRotationSpeed;
        /// <summary>
        /// angle in degree per second for the rotation of the 3d-view
        /// </summary>
        public int autoRotationSpeed
        {
            get => privateAutoRotationSpeed;
            set => SetValue(ref privateAutoRotationSpeed, value);
        }

        private bool privateLoop;
        /// <summary>
        /// will activate loop mode, when it is set to true. When the 3d-view is left or right turned
        /// the last and the first slide will visibly change their places
        /// </summary>
        public bool loop
        {
            get => privateLoop;
            set => SetValue(ref privateLoop, value);
        }

        private bool privateControls;
        /// <summary>
        /// activates previous and next buttons, when it is set to true
        /// </summary>
        public bool controls
        {
            get => privateControls;
            set => SetValue(ref privateControls, value);
        }

    }
}

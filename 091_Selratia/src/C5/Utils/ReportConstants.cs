namespace C5.Utils
{
    public static class ReportConstants
    {
        //placeholder for the name
        public const string PlaceholderName = "<Name>";

        //placeholder for the ID
        public const string PlaceholderId = "<ID>";

        //placeholder for the creation date of the report
        public const string PlaceholderDate = "<Date,dd.MM.yyyy>";

        //placeholder for the page info
        public const string PlaceholderPageInfo = "<page/pages>";

        //placeholder for the image info
        public const string PlaceholderImage = "<image";

        //placeholder part for the image-id
        public const string PlaceholderImageId = "id=\"";

        //placeholder part for the image-width
        public const string PlaceholderImageWidth = "width=\"";

        //defaults
		public const int DefaultChartWidth = 650;
		public const int DefaultChartHeight = 350;
		public const int DefaultTrendAttributeChartHeight = 160;
		public const int DefaultMargin = 5;
        public const float DefaultDpi = 100.0f;

        public const string KeyPassedFailedBackground = "PassedFailedBackground";
        public const string KeyShowLimits = "ShowLimits";
    }
}

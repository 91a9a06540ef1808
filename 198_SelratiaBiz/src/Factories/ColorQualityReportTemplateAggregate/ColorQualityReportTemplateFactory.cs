/*
 * Builds color quality report templates and their data blobs in three states: blank, filled with
 * fixed defaults, or copied from an existing template. CreateEmpty and CreateEmptyBlob build the
 * full nested object graph, and the default-value methods then fill that graph in place. The
 * layout pages in a default blob come from the injected layout page factory, one page per job
 * layout tab type. The blank and default paths take the owning user from an IUserState built
 * through the object factory. The copy path takes the owning user from the claims principal
 * provider.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Reporting;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.Factories.ColorQualityReportTemplateAggregate
{
    public class ColorQualityReportTemplateFactory : EntityFactoryBase<Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate>, IColorQualityReportTemplateFactory
    {
        /// <summary>
        /// Supplies the single UTC timestamp used for both the creation and modification dates.
        /// </summary>
        private readonly IDateTimeAdapter dateTimeAdapter;
        /// <summary>
        /// Builds the default layout page for each job layout tab type when a blob gets default
        /// values.
        /// </summary>
        private readonly IColorQualityReportTemplateLayoutPageFactory colorQualityReportTemplateLayoutPageFactory;
        /// <summary>
        /// Resolves an IUserState on each CreateEmpty call instead of holding one for the factory's
        /// lifetime.
        /// </summary>
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Owning-user source for CreateFromTemplate only; the other creation paths read the user
        /// from IUserState instead.
        /// </summary>
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

        public ColorQualityReportTemplateFactory( IDateTimeAdapter dateTimeAdapter,
                                                  IColorQualityReportTemplateLayoutPageFactory colorQualityReportTemplateLayoutPageFactory,
                                                  IObjectFactory objectFactory,
                                                  IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider )
        {
            this.dateTimeAdapter = dateTimeAdapter;
            this.colorQualityReportTemplateLayoutPageFactory = colorQualityReportTemplateLayoutPageFactory;
            this.objectFactory = objectFactory;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        }

        /// <summary>
        /// Returns a new entity with an empty blob and the current user. UtcNow is read once, so
        /// CreationDate and ModificationDate are equal. Name and Comment are set to empty strings
        /// rather than left null. Page size, margins, colors and fonts are not set here;
        /// CreateWithDefaultValues adds them.
        /// </summary>
        public Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate CreateEmpty()
        {
            Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate result = Create();
            result.Data = CreateEmptyBlob();

            IUserState userState = objectFactory.Create<IUserState>();
            result.ColibriUser = userState.GetUserId();
            result.ColibriUserOid = userState.GetUserOid();
            DateTime creationDate = dateTimeAdapter.UtcNow;
            result.CreationDate = creationDate;
            result.ModificationDate = creationDate;

            result.Name = string.Empty;
            result.Comment = string.Empty;

            return result;
        }

        /// <summary>
        /// Creates every nested object: header and footer, each with a style and left, center and
        /// right fields, plus the layout and watermark container. Callers and SetBlobDefaultValues
        /// can then assign leaf properties without null checks. The layout starts with exactly one
        /// blank page whose gridster item collection is already created.
        /// </summary>
        public ColorQualityReportTemplateBlob CreateEmptyBlob()
        {
            ColorQualityReportTemplateBlob result = new ColorQualityReportTemplateBlob();
            result.Header = new ColorQualityReportTemplateHeaderFooterContainer();
            result.Header.Style = new ColorQualityReportTemplateStyle();
            result.Header.Left = new ColorQualityReportTemplateDataField();
            result.Header.Center = new ColorQualityReportTemplateDataField();
            result.Header.Right = new ColorQualityReportTemplateDataField();
            result.Footer = new ColorQualityReportTemplateHeaderFooterContainer();
            result.Footer.Style = new ColorQualityReportTemplateStyle();
            result.Footer.Left = new ColorQualityReportTemplateDataField();
            result.Footer.Center = new ColorQualityReportTemplateDataField();
            result.Footer.Right = new ColorQualityReportTemplateDataField();
            result.Layout = new ColorQualityReportTemplateLayout();
            result.Layout.LayoutPages = new ImprovedObservableCollection<ColorQualityReportTemplateLayoutPage>();
            result.Layout.LayoutPages.Add(new ColorQualityReportTemplateLayoutPage());
            // The page added above has no item collection of its own, so one is created here for
            // code that adds items to the first page.
            result.Layout.LayoutPages[0].ReportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();
            result.TextWaterMark = new ColorQualityReportTemplateTextWaterMarkContainer();
            return result;
        }

        /// <summary>
        /// Unlike CreateEmptyBlob, this layout starts with zero pages rather than one blank page.
        /// </summary>
        public ColorQualityReportTemplateLayout CreateEmptyLayout()
        {
            return new ColorQualityReportTemplateLayout()
            {
                LayoutPages = new ImprovedObservableCollection<ColorQualityReportTemplateLayoutPage>()
            };
        }
        
        /// <summary>
        /// Starts from CreateEmpty, so the user and dates are already set, then applies page and
        /// style defaults. The defaults give an A4 landscape page with 20 on every margin in
        /// millimetre units, a white background, black text, light grey widget borders and 9 pt
        /// regular text.
        /// </summary>
        public Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate CreateWithDefaultValues()
        {
            Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate result = CreateEmpty();
            result.PageSize = ReportTemplatePageSizeEnumeration.A4;
            result.Orientation = ReportTemplateOrientationEnumeration.Landscape;
            result.Unit = ReportTemplateUnitEnumeration.Millimeter;
            result.MarginTop = 20;
            result.MarginBottom = 20;
            result.MarginLeft = 20;
            result.MarginRight = 20;
            result.BackgroundColor = "rgba(255, 255, 255, 1)";
            result.FontColor = "rgba(0, 0, 0, 1)";
            result.EnableWidgetBorders = true;
            result.BorderColor = "rgba(196, 196, 196, 1)";
            result.FontSize = 9;
            result.FontStyle = ColorQualityReportFontStyle.Regular;
            result.Font = "Arial";

            // The blob is filled in place; it must still have the CreateEmptyBlob shape, or the
            // nested property writes will fail.
            SetBlobDefaultValues(result.Data);

            return result;
        }

        /// <summary>
        /// Produces the same blob defaults as CreateWithDefaultValues, but without an entity, user
        /// or dates.
        /// </summary>
        public ColorQualityReportTemplateBlob CreateBlobWithDefaultValues()
        {
            ColorQualityReportTemplateBlob result = CreateEmptyBlob();
            SetBlobDefaultValues(result);
            return result;
        }

        /// <summary>
        /// Writes into the existing header and footer objects, so it needs a blob built by
        /// CreateEmptyBlob. The header is 30 high and the footer 20, and both have a margin of 10
        /// and a separation line. The header shows a fixed embedded image on the left, nothing in
        /// the center and the user on the right. The footer shows a page counter, fixed text and
        /// the date and time.
        /// </summary>
        private void SetBlobDefaultValues(ColorQualityReportTemplateBlob data)
        {
            data.Header.Style.Height = 30;
            data.Header.Style.Margin = 10;
            data.Header.Style.BackgroundColor = "rgba(255, 255, 255, 1)";
            data.Header.Style.FontColor = "rgba(0, 0, 0, 1)";
            data.Header.Style.EnableSeparationLine = true;
            data.Header.Style.LineColor = "rgba(196, 196, 196, 1)";
            data.Header.Style.FontSize = 9;
            data.Header.Style.FontStyle = ColorQualityReportFontStyle.Regular;
            data.Header.Style.Font = "Arial";
            data.Header.Left.DataFieldEnumeration = ReportTemplateDataFieldEnumeration.Image;
            data.Header.Left.DataFieldValue = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAEwAAAAmCAYAAABu+H0XAAAACXBIWXMAAAsTAAALEwEAmpwYAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAfzSURBVHgB7VoLbFRVGv5mOu28+5YOnS4F+5BkV1pppJVmaXWDLF3cRM1uFg0qYvaRrAmJbDTZjbTZTUyURTaSNbri1rIuWV0x8cVDDW1CqRAVRSSUUgXsY6q2DnRm+piZe/3/c+8dZqad6UyZYkv6NSfnv+f855z/fOec/zymOpmAFGO8byOCF5snpJtKz0GXXow5jCY95pEU5glLEvOEJYl5wpKEATMAnT6bnPvimPmjrS9hrLVFyGmLK2B7YDvmCmaEsHTH00jH07gWkVLCxnu+w8X3Tws5zZKB3F9V4VpDSgmTfOPwdHQrFefZYhJmrLkbGZVrMBcxI0syGof7evDiqRNCviEnF49W1UBnsmEuIqWE8azKXrdMyHpaktciUkyYFTkqYYmg9/02fPVeW0RazROPYzqQRnzw9/RgvPcchfOUEhQhzWxGelExMpxLkO68HlcK3UzcJaPhC/hF0JBvsoj4s53/wsmdL0Torj99FMkgMDSE4UOt8BxthyE3C6ayMhq4HOiJKECm/AHajLrg7z1Dxx0J9rUbYLt52v6z6ar4MIshXYRUQhoZhfudd+H94Cjst9bC2fhXcgOWuGVGuz6F+72XMEjnwJzV9yNzGhvPVSEs1QgMfYeBHbtoiS2As+nPRJQ5oXKmsgo4yrbj0kf78c2hZoxdcuG6VfcjGfyghKXb7bA6FyZVJjDoxsA/mmGtWY7shtswHWRW/Rzmkkpc+P9fMOrpx48aHku47FXxYcmivfNRuH1dQq5cvBnOnFVCDgxehGtHCzJvuxmZt9bgShEc9aD7f5thoetZUd3DiRSZne9h/uAwvGP9IvgDw6H0b3e/DfstFSkhi5FGZ8GS3+yA+4t2CocTKjNnXis8H3wuZlhWwyqkEmlGG4pXP4buQ08gMOaZUn9WOv3K4s0YDyrG51jKROx++wjy7/sFZgL2okpY8krhOvkqiqo2xtWdlTMs21qOBZnLkW/4MXQXeXadorNVNu1yizBTcK7YiP7PX51Sb9bNMP+gF96Osxju6ERwyE0pAdqaAsjf8DPMJDILlVnWsadBzLiCkrW4rvCnE/Rm3S450NKBjFwLzOULYCq/fOSQfGN03jJipsHHDPfXx3G289/IclSidOkmmM0OLbtpVh4rZgvOntmFC/37UFO9ExaTIE05VniHR7B3Txue/ftetDy/D/9UYw+lJ4KDbx2bNE4En350FgP9Q6ItlrvP9MbVZzun0pkOuM5ou0vLN6HIuRafnPpbKE34sK1bXsCWxnvhWJgbynD1DeHZ7Xvxp633TtmYq29QxFabKeI7MchUzhwxOExgQZgt4eju7EFJeSFSDW5/MrvLSzfh6+N/xPmBd1Bc0AA9j1g0WQxHYS6WLS8Vo67Bq84C7tBkqKwqi/j2xpg1XpUcrqe0vAg2u3IX5JiN1sjisu2tn8VsT6vrwJvHIuzU6o5GdFoi9TOWLnkQ3b2vCFk/QAY6YozmmjuqUVFVKmQmdv9bR6lTJnzyYdeky+61Pa0h+SB1gvUdhTnkQHuovJLHM5dlXvJcz+HWE8JgHqCScidq65cJErb87hnqUBeNvE+4iN3P75/QHtv0+BZ+HpLJ3/TgD/c8Ger8k40vTyDiEapTQ3j9Lc/twxEiLhbys5fTraMP3176GAaPZ2o/xSNhJaLWrKsW3yU0KziNg0ZoNGSdjLvX1wt5zR15QpeNup5IcVFHtKV+4M2J719M0Mr6G3FXqHw1NvyyCXeurwvpDKjE/+eNraE0nq1PEVHbnot/L+TBjK6f3VKJ3RmzTF7WTTh5YVdiB1ceCY0sDUzUkdYTMcvU1i2boM/1aHI88BLWOqNhNxGjLV1Ge9sJ0qmb0EYiG9UBmvkr6yPtW1l3Y9wyGQa7iOMSxqPISycWrPbY71C2SfLi6ScLJuZK2rDZIvUchXlx9ceDyiOAnh1stMPUwOm303RlwyYbOW+c0ZzghPviO9ZwWCdpj31YuE9iu7s7e2PaFE1mePvss6M3om7ygfHgG3UhP/Mm6Hnqsy+IdpBcocfjE5XfTsvx9TCHzmCHe+c99TEbiF6uB2iTYPITAdu0renl0Dd3lpdR+FGDN4foHbuFSK2tV5YW6x4M84/cvjar2I7dYSuH63/9v20x7fGN9mOEwk8WPQQDjwQ7YF56OlweXd61ND/COquJNNZhQ9hI9hfa7lowSVyxrkwMBJ+xwvV5lwzvONdtjVoe3GnevdgR84zhq4jmyAvILi7DoXHbQ2KDYLuHSa82zJHf99u1eIpIb6Q6uE/so7hOBtviWrciVD/n//6Ru0L50Tj95YsozFWeleavRlNgZKQfh449gPrqZroeLZz/D8R4GBlxoePYw7iBDq5ElkgzyP7zkP3nQkoyTXBZ1vFPoJA4yBzrVVkv5KCs5MkhWR8mK3q8AeskGWk0f+nnQJ7KikwhPF1P6UoMkcZ5elmxhApRJKkyp6kyLss68S2LP12ojBoLnfBypEX1sHkcs44mX44VnaHB4/ji/CsoWfogliz6dYgfQ8DdTE8nraGEIJUcl03ww4gxySRkDmOyEeOSUfmGEiv5RjWoeqqOLBmQEZBFMPopDlKg2EjPW+kBVVbThI6qy98GiTsXAA+bTEFH72HaL9ki6JRYRzqyLqjqsb4k3s4gazoBVU+VdRIkg4Qg3aCD9DNpkEZI4tggizSJY/Vbb7ZhxS3PIDMr8rr3PSbAzWnXYf+GAAAAAElFTkSuQmCC";
            data.Header.Center.DataFieldEnumeration = ReportTemplateDataFieldEnumeration.Empty;
            data.Header.Right.DataFieldEnumeration = ReportTemplateDataFieldEnumeration.ColorQualityUser;
            data.Footer.Style.Height = 20;
            data.Footer.Style.Margin = 10;
            data.Footer.Style.BackgroundColor = "rgba(255, 255, 255, 1)";
            data.Footer.Style.FontColor = "rgba(0, 0, 0, 1)";
            data.Footer.Style.EnableSeparationLine = true;
            data.Footer.Style.LineColor = "rgba(196, 196, 196, 1)";
            data.Footer.Style.FontSize = 9;
            data.Footer.Style.FontStyle = ColorQualityReportFontStyle.Regular;
            data.Footer.Style.Font = "Arial";
            data.Footer.Left.DataFieldEnumeration = ReportTemplateDataFieldEnumeration.PageXofY;
            data.Footer.Center.DataFieldEnumeration = ReportTemplateDataFieldEnumeration.Text;
            data.Footer.Center.DataFieldValue = "Created by Colibri®";
            data.Footer.Right.DataFieldEnumeration = ReportTemplateDataFieldEnumeration.DateTime;
            // The new collection replaces the layout's page list outright, so the single blank
            // page from CreateEmptyBlob is dropped rather than kept as an extra page.
            List<ColorQualityReportTemplateLayoutPage> layoutPages = CreateDefaultLayoutPagesForAllTypes();
            data.Layout.LayoutPages=new ImprovedObservableCollection<ColorQualityReportTemplateLayoutPage>(layoutPages);
        }

        /// <summary>
        /// Builds one default page per job layout tab type, in the order AllTypes returns them. If
        /// AllTypes returns three types, the result has three pages. The list capacity is set to
        /// that count up front.
        /// </summary>
        private List<ColorQualityReportTemplateLayoutPage> CreateDefaultLayoutPagesForAllTypes()
        {
            IReadOnlyCollection<JobLayoutTabType> allTypes = JobLayoutTabType.AllTypes();
            List<ColorQualityReportTemplateLayoutPage> result = new List<ColorQualityReportTemplateLayoutPage>(capacity: allTypes.Count);
            foreach (JobLayoutTabType jobLayoutTabType in allTypes)
            {
                result.Add(colorQualityReportTemplateLayoutPageFactory.GetDefaultColorQualityReportTemplateLayoutPage(jobLayoutTabType));
            }

            return result;
        }

        /// <summary>
        /// Changes the passed template in place and returns that same instance, so the caller's
        /// source object becomes the new template. Settings such as margins, colors, Comment and
        /// the blob are kept. Identity, folder, name, owner and dates are reset.
        /// </summary>
        public Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate CreateFromTemplate(Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate template)
        {
            // New GUIDs with the tracking state set to Added make the copy save as a new record
            // instead of overwriting the source.
            template.CreateNewGuids(setTrackingStateAdded: true);
            // The copy is taken out of the source template's folder.
            template.SetFolder(null);
            // The name is cleared, so the copy does not carry the source template's name.
            template.Name = string.Empty;
            // The owner comes from the claims principal here, unlike CreateEmpty, which uses
            // IUserState.
            ClaimsPrincipal claimsPrincipal = colibriClaimsPrincipalProvider.ClaimsPrincipal;
            template.ColibriUser = claimsPrincipal.UserId();
            template.ColibriUserOid = claimsPrincipal.UserOid();
            // Both dates get one captured value, so the copy starts with CreationDate and
            // ModificationDate equal, just as in CreateEmpty.
            DateTime creationDate = dateTimeAdapter.UtcNow;
            template.CreationDate = creationDate;
            template.ModificationDate = creationDate;
            return template;
        }
    }
}

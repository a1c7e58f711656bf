/*
 * Main window of a lighting product catalogue. The user picks one of the registered databases and
 * a region, narrows the articles through the search boxes of m_SearchContainer, and then views,
 * exports, prints to PDF or sends the selected result rows. The constructor fixes the UI and
 * database languages before InitializeComponent, so localized resources load in the right culture.
 * Catalogue_Load then runs InitDialog, which opens a DBA for every registry database, and
 * selecting a database index triggers LoadDatabase, which feeds the search table into the
 * container. Search changes come back through m_SearchContainer_SelectionChanged to FillList,
 * which fills dgvResult and the detail, picture and LDC views. Update checks run on a worker task
 * and reach the controls only through Invoke or BeginInvoke, and a timed watcher enables or
 * disables the send buttons as the watched process opens or closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using ModelText.ModelEditControl;
using Dial.Exceptions;
using Dial.Infrastructure.Logging;
using Dial.IO;
using Dial.WindowsProcessing;
using NewDatabaseSupport;
using PdfStandardDocument;
using PhotometryExport;
using StandardCatalogue.CallUpFunctions;
using StandardCatalogue.Properties;
using Structure;
using Dial.Catalogues.PeripheryObserver;
using Dial.Catalogues.PeripheryObserver.EventArgs;
using Dial.Catalogues.PeripheryObserver.PeripheryWatchers;
using Dial.Catalogues.UpdateDetection;
using Dial.Catalogues.Updater.Xml;
using Dial.Catalogues.Update;
using Dial.PlugInComponents.RegistryManager;
using SearchTableWorksEnums;

namespace StandardCatalogue
{
    public partial class Catalogue : Form
    {
        /// <summary>
        /// Column names the result DataTable must carry. ShowAdditionalData, ExportSelectedLdcs and
        /// CreatePdfDocument read cells by these names, and a cell lookup by a column name the grid
        /// lacks throws. ArticleIdColumnName is also the id column of the filtered search table
        /// built in GetDataTableForIDs.
        /// </summary>
        private const string ArticleIdColumnName = "ArticleNodeId";
        private const string LdcColumnName = "Article_LDC";
        private const string DescIdColumnName = "Article_DescriptionId";
        private const string ArtPicColumnName = "Article_Picture";

        /// <summary>
        /// Every Font built from the resource sizes uses pixels, so a size of 13 means 13 pixels
        /// whatever the screen DPI.
        /// </summary>
        private const GraphicsUnit FontGraphicsUnit = GraphicsUnit.Pixel;

        /// <summary>
        /// Static so that the static InitSplashScreen can create it before InitializeComponent
        /// runs; Catalogue_Load advances it and finally hides or disposes it.
        /// </summary>
        private static SplashScreen _splashScreen;
        /// <summary>
        /// Action run when the watched process closes. It does nothing by default and is replaced
        /// in the two-argument constructor when the catalogue is not standalone; being readonly, it
        /// can only be chosen there.
        /// </summary>
        private readonly ICallUp _dialuxClosedStrategy = new VoidCallUp();
        /// <summary>
        /// Polls a DialuxWatcher every 2000 ms once the constructor starts it, and raises
        /// PeripheryChanged, which DialuxNotifyer_PeripheryChanged handles.
        /// </summary>
        private readonly TimedNotifyer _dialuxNotifyer = new TimedNotifyer();
        /// <summary>
        /// Clickable rectangles parsed from the ClickArea resource, keyed by each element's ID
        /// attribute. A later entry with the same ID replaces an earlier one, so a
        /// language-specific node can override a default one.
        /// </summary>
        private readonly Dictionary<string, ClickAreaExpr> _clickareas = new Dictionary<string, ClickAreaExpr>();
        /// <summary>
        /// Holds the tab that TabChange selected last; _startTab comes from constStartTab and is
        /// selected once in Catalogue_Load.
        /// </summary>
        private Tabs _currentTab;
        private Tabs _startTab;
        private int _tabDistance;
        /// <summary>
        /// Access to the currently selected database. LoadDatabase closes the old connection and
        /// replaces this on every database switch.
        /// </summary>
        private NewDbSupporter _newDbAccess;
        private IUpdateDetector _updateDetector;
        private PhotometricFolderBrowser _photometricFolderBrowser;
        /// <summary>
        /// Result field list parsed lazily from constQueryFields on the first search selection
        /// change and reused afterwards.
        /// </summary>
        private List<KeyValuePair<int, int>> _resultFields;
        /// <summary>
        /// Paths of the PDFs created in this session, deleted when the form closes; null until the
        /// first PDF is made.
        /// </summary>
        private List<string> _pdfFiles;
        /// <summary>
        /// The colors and fonts below are filled from resource strings by ReadColorsFromResource
        /// and ReadFontsFromResource during InitDialog, and hold defaults until then.
        /// </summary>
        private Color _colBorderColor;
        private Color _colButtonBorder;
        private Color _colButtonClick;
        private Color _colButtonMouseOver;
        private Color _colClearSearchLabelColor;
        private Color _colDescriptionBackColor;
        private Color _colDescriptionForeColor;
        private Color _colExitLabelColor;
        private Color _colFoundLabelColor;
        private Color _colListAlternatingBackColor;
        private Color _colListAlternatingForeColor;
        private Color _colListHighlightBackColor;
        private Color _colListHighlightForeColor;
        private Color _colListNormBackColor;
        private Color _colListNormForeColor;
        private Color _colManufBackColor;
        private Color _colManufForeColor;
        private Color _colSearchBoxContentColor;
        private Color _colSearchBoxLabelColor;
        private Color _colSearchLabelColor;
        private Color _colTabNotSelectedColor;
        private Color _colTabSelectedColor;
        private Color _colVersionLabelColor;
        private Font _normFont;
        private string _normFontName;
        private int _normFontSizeInPx;
        private FontStyle _normFontStyle;
        private Font _smallFont;
        private string _smallFontName;
        private int _smallFontSizeInPx;
        private FontStyle _smallFontStyle;
        private Font _tabFont;
        private string _tabFontName;
        private int _tabFontSizeInPx;
        private FontStyle _tabFontStyle;
        private FontStyle _tabSelFontStyle;
        private Font _versionFont;
        private string _versionFontName;
        private int _versionFontSizeInPx;
        private FontStyle _versionFontStyle;
        private Font _sendLblFont;
        private string _sendLblFontName;
        private int _sendLblFontSizeInPx;
        private FontStyle _sendLblFontStyle;
        /// <summary>
        /// Manufacturer contact strings. The plain ones feed the manufacturer tab and the logo
        /// click, and the Plugin ones feed the mail and web links on the search and update tabs.
        /// </summary>
        private string _strManufName;
        private string _strManufMail;
        private string _strManufWebsite;
        private string _strManufMailPlugin;
        private string _strManufWebsitePlugin;
        /// <summary>
        /// Path of the database file loaded last by LoadDatabase. It is also handed to
        /// PhotometryExporter and used as the fallback parent of update folders.
        /// </summary>
        private string _databasePath;
        /// <summary>
        /// Re-entrancy guard shared by FillList and dgvResult_SelectionChanged. Work runs only
        /// while the value is 0; it drops to -1 during the work, so SelectionChanged events raised
        /// by rebinding dgvResult are ignored, and is then restored.
        /// </summary>
        private int _allowListSelectedItemChanged;
        private bool _emphasizeBold;
        /// <summary>
        /// Set when construction or loading fails; Catalogue_Load then closes and exits instead of
        /// showing the form.
        /// </summary>
        private bool _cancelLoading;
        private bool _showLabelButtons;
        private bool _showImageButtons;
        private bool _showButtonsUserDb;
        private bool _showPdfCreatorButton;
        private bool _underlineClickLabels;
        private bool _showDatabaseSelection;
        private bool _showRegionSelection;
        /// <summary>
        /// Total row count of the first result after a database or region change. The value -1
        /// means the next FillList takes the current row count as the total.
        /// </summary>
        private Int32 _foundProductCounter = -1;
        /// <summary>
        /// _databaseLanguageId selects the language of database texts. LoadDatabase drops it to 0
        /// when the search table has no rows in it, and GetVersionString and GetDatabaseInfo also
        /// use 0 as their fallback language.
        /// </summary>
        private Int32 _databaseLanguageId = 2057; //is English by default
        private Int32 _guiLanguageId = 2057; //is English by default
        /// <summary>
        /// Folder chosen last in the photometry export dialog. It stays empty until the first
        /// export and then becomes the dialog's initial folder.
        /// </summary>
        private string _ldtTempPath = string.Empty;
        private readonly RegistryManager _registryManager;
        /// <summary>
        /// One opened DBA per registry database, keyed by registry label. It is filled in
        /// InitDialog and read by GetDatabaseInfo and the update code; Add throws on a duplicate
        /// label.
        /// </summary>
        private readonly Dictionary<string, DBA> _dbas;
        /// <summary>
        /// Fonts that click labels had before underlining, keyed by control name, so that
        /// clickLabel_MouseLeave can restore them.
        /// </summary>
        private readonly Dictionary<string, Font> _originalControlFonts = new Dictionary<string, Font>();
        /// <summary>
        /// Article ids of the selected region, or null while the neutral region item is chosen. The
        /// search handler uses them when the container reports no remaining ids.
        /// </summary>
        private List<int> _filteredIds = null;

        /// <summary>
        /// Builds the controls only: languages, splash screen, watcher and registry manager stay
        /// unset. Catalogue_Load and InitDialog rely on the splash screen and _registryManager that
        /// the two-argument constructor creates.
        /// </summary>
        public Catalogue()
        {
            InitializeComponent();
            _dbas = new Dictionary<string, DBA>();
        }

        /// <summary>
        /// Resolves the languages first, because the UI culture set here decides which localized
        /// resources CatalogueResource and InitializeComponent load.
        /// </summary>
        public Catalogue(int databaseLcid, int guiLcid)
        {
            _dbas = new Dictionary<string, DBA>();
            //if its a standalone catalog, do not close it after dialux has been closed
            if (string.Equals(CatalogueResource.constBoolIsStandAlone, "false", StringComparison.InvariantCultureIgnoreCase))
                _dialuxClosedStrategy = new CloseApplicationCallUp();
            //Read the last used configuration settings from appdata folder
            Settings.Default.Reload();
            // The caller's LCIDs are taken first. SetFrontendLanguage may then override the GUI
            // LCID from the resource, and SetDatabaseLanguage fills in the database LCID only when
            // the caller passed a value below 1.
            _guiLanguageId = guiLcid;
            _databaseLanguageId = databaseLcid;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(_guiLanguageId);
            // Rejects the manufacturer names stdtemplate and dial, in any letter case, with an
            // ArgumentException before any window exists.
            if (string.Equals(CatalogueResource.constManufName.ToLower(), "stdtemplate", StringComparison.InvariantCultureIgnoreCase) || string.Equals(CatalogueResource.constManufName, "dial", StringComparison.InvariantCultureIgnoreCase))
                throw new ArgumentException(string.Format("Wrong constManufName: {0}", CatalogueResource.constManufName));
            SetFrontendLanguage();
            SetDatabaseLanguage();

            // The splash screen is shown before InitializeComponent, so it stays visible while the
            // controls are built.
            InitSplashScreen();

            InitializeComponent();
            // The send buttons start disabled until the watcher reports the watched process as
            // opened or available.
            DisableDxButtons();
            // FormatForm moves controls that InitializeComponent created, so it must run after it;
            // InitDialog styles them later.
            FormatForm();

            _dialuxNotifyer.IntervalMilliSeconds = 2000;
            _dialuxNotifyer.SetPeripheryWatcher(new DialuxWatcher());
            _dialuxNotifyer.PeripheryChanged += DialuxNotifyer_PeripheryChanged;
            // From here on, DialuxNotifyer_PeripheryChanged can be raised at the 2000 ms interval.
            _dialuxNotifyer.Start();
            // The registry manager is keyed by the setup GUID resource. It supplies the database
            // list and the update URLs used throughout the form.
            _registryManager = new RegistryManager(CatalogueResource.constSetupGuid);
            // A failure here marks loading as cancelled, shows the error, logs the manufacturer
            // name and database path, and exits; Catalogue_Load then sees _cancelLoading and
            // closes.
            try
            {
                _strManufName = CatalogueResource.constManufName;
                dgvResult.Show();
            }
            catch (Exception ex)
            {
                _cancelLoading = true;
                // The resource stores line breaks as a backslash followed by n, so these are
                // turned into real newlines before the message is shown.
                MessageBox.Show(CatalogueResource.errorLoadFailMsg.Replace("\\n", "\n"), CatalogueResource.errorLoadFailTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                StringBuilder sErrStr = new StringBuilder();
                sErrStr.AppendLine(ex.Message);
                sErrStr.AppendLine();
                sErrStr.Append("Manufacturer: ");
                sErrStr.AppendLine(_strManufName);
                sErrStr.AppendLine();
                sErrStr.AppendLine("Pathes: ");
                sErrStr.AppendLine(_databasePath);
                CUtilities.WritePlugInErrorInformation(ex.Source, ex.TargetSite.ToString(), sErrStr.ToString(), ex.StackTrace);
                Application.Exit();
            }
        }

        /// <summary>
        /// Applies localized button texts, then realigns labels, boxes and buttons according to the
        /// resource flags. The flags are read with bool.Parse, so any value other than true or
        /// false throws here, inside the constructor.
        /// </summary>
        private void FormatForm()
        {
            btnUseArticleInDx.Text = CatalogueResource.AddToDXWarningTitle;
            btnExportLdt.Text = CatalogueResource.WarningTitleExportLdc;
            btnPdfCreator.Text = CatalogueResource.PdfExportToManyTitle;
            if (bool.Parse(CatalogueResource.constBoolAlignSearchCriteriasAndResultGridHeight))
            {
                AlignSearchCriteriasDetailsTextAndControlsHeight();
            }
            if (bool.Parse(CatalogueResource.constBoolAlignSearchLabels))
            {
                AlignSearchLabels();
            }
            if (bool.Parse(CatalogueResource.constBoolAlignSearchBoxes))
            {
                AlignSearchBoxesAndResetButton();
            }
            if (bool.Parse(CatalogueResource.constBoolAlignPicturesLabelAndButtonsToResultGrid))
            {
                AlignResultGridToPicturesLabelAndButtonsOnXAxis();
            }
        }

        /// <summary>
        /// Lines up the result-side controls with the left edge of dgvResult. The picture sits at
        /// the edge, the LDC image 165 px to the right, the three buttons 330 px to the right, and
        /// the found label 3 px to the left.
        /// </summary>
        private void AlignResultGridToPicturesLabelAndButtonsOnXAxis()
        {
            lblFound.Left = dgvResult.Left - 3;
            pbPicture.Left = dgvResult.Left;
            pbLDC.Left = dgvResult.Left + 165;
            btnExportLdt.Left = dgvResult.Left + 330;
            btnPdfCreator.Left = dgvResult.Left + 330;
            btnUseArticleInDx.Left = dgvResult.Left + 330;
        }

        /// <summary>
        /// Gives the selection boxes, the progress bar and the search boxes the left edge and width
        /// of searchBox1, so they form one column; the clear button takes only the left edge.
        /// </summary>
        private void AlignSearchBoxesAndResetButton()
        {
            cbSelectedDatabase.Left = searchBox1.Left;
            cbSelectedDatabase.Width = searchBox1.Width;
            cbSelectedRegion.Left = searchBox1.Left;
            cbSelectedRegion.Width = searchBox1.Width;
            progressBar1.Left = searchBox1.Left;
            progressBar1.Width = searchBox1.Width;
            searchBox2.Left = searchBox1.Left;
            searchBox2.Width = searchBox1.Width;
            searchBox3.Left = searchBox1.Left;
            searchBox3.Width = searchBox1.Width;
            searchBox4.Left = searchBox1.Left;
            searchBox4.Width = searchBox1.Width;
            searchBox5.Left = searchBox1.Left;
            searchBox5.Width = searchBox1.Width;
            btnClearSearch.Left = searchBox1.Left;
        }

        /// <summary>
        /// Aligns all search and selection labels to the left edge of label1.
        /// </summary>
        private void AlignSearchLabels()
        {
            lblSelectedDatabase.Left = label1.Left;
            lblSelectedRegion.Left = label1.Left;
            lblSearch.Left = label1.Left;
            label2.Left = label1.Left;
            label3.Left = label1.Left;
            label4.Left = label1.Left;
            label5.Left = label1.Left;
        }

        /// <summary>
        /// Lays out the search column from top to bottom with a running position, and grows
        /// dgvResult and shifts the controls under it by the same amount. With
        /// constSpaceBetweenSearchCriterias 25 and a selection box shown, the spacing is 10,
        /// topRegionHeight is 48 and controlHeight is 46. The position goes 0, 2, 74, so label1
        /// sits at 74, searchBox1 at 76, label2 at 122 and searchBox2 at 124.
        /// </summary>
        private void AlignSearchCriteriasDetailsTextAndControlsHeight()
        {
            // int.Parse throws on a non-numeric resource value, and a value below 15 gives a
            // negative spacing that pulls the controls together.
            int spaceBetweenSearchControls = int.Parse(CatalogueResource.constSpaceBetweenSearchCriterias) - 15;
            int currentVerticalPosition = 0;
            int labelAdd = 2;
            int controlHeight = 36;
            int topRegionHeight;
            if (bool.Parse(CatalogueResource.constShowDatabaseSelection) || bool.Parse(CatalogueResource.constShowRegionSelection))
            {
                topRegionHeight = spaceBetweenSearchControls * 5 - 2;
                controlHeight += spaceBetweenSearchControls;

                cbSelectedDatabase.Top = currentVerticalPosition;
                cbSelectedRegion.Top = currentVerticalPosition;
                currentVerticalPosition += labelAdd;
                lblSelectedDatabase.Top = currentVerticalPosition;
                lblSelectedRegion.Top = currentVerticalPosition;

                currentVerticalPosition += 62 + spaceBetweenSearchControls;
                dgvResult.Height += topRegionHeight;
                pbLDC.Top += topRegionHeight;
                pbPicture.Top += topRegionHeight;
                btnClearSearch.Top += topRegionHeight + 2;
                btnExportLdt.Top += topRegionHeight;
                btnUseArticleInDx.Top += topRegionHeight;
                btnPdfCreator.Top += topRegionHeight;
            }
            else
            {
                // Without selection boxes the search column starts 26 px down, and the top region
                // is four spacing steps minus 2, plus 22 and one more step. With a spacing of 10
                // that is 38 + 32 = 70.
                topRegionHeight = spaceBetweenSearchControls * 4 - 2;
                topRegionHeight += 22 + spaceBetweenSearchControls;
                controlHeight += spaceBetweenSearchControls;
                currentVerticalPosition += 26;
                dgvResult.Height += topRegionHeight;
                pbLDC.Top += topRegionHeight;
                pbPicture.Top += topRegionHeight;
                // In this branch the clear button is placed 55 px above the grid's new bottom
                // instead of being shifted.
                btnClearSearch.Top = dgvResult.Bottom - 55;
                btnExportLdt.Top += topRegionHeight;
                btnUseArticleInDx.Top += topRegionHeight;
                btnPdfCreator.Top += topRegionHeight;
            }
            // The progress bar is placed so that its bottom lies 13 px above label1.
            progressBar1.Top = currentVerticalPosition - 13 - progressBar1.Height;

            label1.Top = currentVerticalPosition;
            currentVerticalPosition += labelAdd;
            searchBox1.Top = currentVerticalPosition;
            currentVerticalPosition += controlHeight;

            label2.Top = currentVerticalPosition;
            currentVerticalPosition += labelAdd;
            searchBox2.Top = currentVerticalPosition;
            currentVerticalPosition += controlHeight;

            label3.Top = currentVerticalPosition;
            currentVerticalPosition += labelAdd;
            searchBox3.Top = currentVerticalPosition;
            currentVerticalPosition += controlHeight;

            label4.Top = currentVerticalPosition;
            currentVerticalPosition += labelAdd;
            searchBox4.Top = currentVerticalPosition;
            currentVerticalPosition += controlHeight;

            label5.Top = currentVerticalPosition;
            currentVerticalPosition += labelAdd;
            searchBox5.Top = currentVerticalPosition;

            // Both detail views cover the grid plus 165 px below it (116 + 49), in the place of
            // the search column, and the container is made 100 px taller than that.
            int resultControlHeight = dgvResult.Height + 116 + 49;
            m_SearchContainer.Height = resultControlHeight + 100;
            htmlDetailText.Top = dgvResult.Top;
            htmlDetailText.Left = lblSearch.Left + 2;
            htmlDetailText.Height = resultControlHeight;
            htmlDetailText.Width = dgvResult.Left - 29;

            rtbDetail.Top = dgvResult.Top;
            rtbDetail.Left = lblSearch.Left + 2;
            rtbDetail.Height = resultControlHeight;
            rtbDetail.Width = dgvResult.Left - 29;
        }

        /// <summary>
        /// Fills the database LCID from the resource only when the caller passed a value below 1;
        /// an unparsable resource leaves it at 0.
        /// </summary>
        private void SetDatabaseLanguage()
        {
            if (_databaseLanguageId < 1)
            {
                if (!int.TryParse(CatalogueResource.LanguageId, out _databaseLanguageId))
                {
                    _databaseLanguageId = 0;
                }
            }
        }

        /// <summary>
        /// A parsable LanguageId resource wins over the caller's GUI LCID and resets the UI
        /// culture, while an unparsable one keeps the caller's value. The resource itself is read
        /// in the culture the constructor set just before this call.
        /// </summary>
        private void SetFrontendLanguage()
        {
            int idFromResource;
            if (int.TryParse(CatalogueResource.LanguageId, out idFromResource))
            {
                if (idFromResource != _guiLanguageId)
                {
                    _guiLanguageId = idFromResource;
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(_guiLanguageId);
                }
            }
        }

        /// <summary>
        /// Centers the splash screen on the primary screen. For a 1920 px wide screen at left 0 and
        /// a 400 px wide splash, Left is (1920 - 400) / 2 = 760. Invalidate and Update force an
        /// immediate paint, so the splash shows while the constructor continues.
        /// </summary>
        private static void InitSplashScreen()
        {
            _splashScreen = new SplashScreen();
            _splashScreen.Init(0, 9, 1);
            _splashScreen.Show();
            _splashScreen.Location = new Point(Screen.PrimaryScreen.Bounds.Left + (Screen.PrimaryScreen.Bounds.Width - _splashScreen.Width) / 2, Screen.PrimaryScreen.Bounds.Top + (Screen.PrimaryScreen.Bounds.Height - _splashScreen.Height) / 2);
            _splashScreen.Invalidate(true);
            _splashScreen.Update();
        }

        /// <summary>
        /// Makes every control change through Invoke, so the handler works from whatever thread the
        /// notifier raises it on. Opened and Available enable the send buttons; Closed disables
        /// them and then runs the closed strategy, which may end the application.
        /// </summary>
        private void DialuxNotifyer_PeripheryChanged(object sender, PeripheryNotificationEventArgs args)
        {
            switch (args.PeripheryState)
            {
                case PeripheryState.Opened:
                case PeripheryState.Available:
                    Invoke(new MethodInvoker(EnableDxButtons));
                    return;
                case PeripheryState.Closed:
                    Invoke(new MethodInvoker(DisableDxButtons));
                    Invoke(new MethodInvoker(CallDialuxNotRunningStrategy));
                    break;
            }
        }

        /// <summary>
        /// Wrapper that lets the strategy call be passed to Invoke as a MethodInvoker.
        /// </summary>
        private void CallDialuxNotRunningStrategy()
        {
            _dialuxClosedStrategy.Execute();
        }

        /// <summary>
        /// Second stage of setup, called from Catalogue_Load. It reads flags, colors and fonts from
        /// the resource, styles every control, loads the manufacturer text, parses click areas,
        /// translates the search labels and opens a DBA for every registered database. It fills
        /// cbSelectedDatabase but selects no item; Catalogue_Load does that, and the selection
        /// starts LoadDatabase.
        /// </summary>
        private void InitDialog()
        {
            Text = CatalogueResource.WindowTitle;
            // Init Pictures and Colors
            _startTab = CUtilities.GetStartTabFromString(CatalogueResource.constStartTab);
            _currentTab = _startTab;
            _tabDistance = CUtilities.GetTabDistanceFromString(CatalogueResource.constTabDistance);
            _emphasizeBold = CUtilities.GetBoolFromString(CatalogueResource.constBoolEmphasizeTabsBold);
            var appendPowerToLampNames = CUtilities.GetBoolFromString(CatalogueResource.constBoolAppendPowerToLampNames);
            var borderManufTextBox = CUtilities.GetBoolFromString(CatalogueResource.constBoolBorderManufTextBox);
            var borderDescriptionTextBox = CUtilities.GetBoolFromString(CatalogueResource.constBoolBorderDescriptionTextBox);
            _strManufWebsite = CatalogueResource.constManufWebsite;
            _strManufMail = CatalogueResource.constManufMail;
            _strManufMailPlugin = CatalogueResource.constManufMailPlugin;
            _strManufWebsitePlugin = CatalogueResource.constManufWebPlugin;

            // TryParse leaves a flag false when its resource value is not a boolean.
            bool.TryParse(CatalogueResource.constBoolUnderlineClickLabels, out _underlineClickLabels);
            bool.TryParse(CatalogueResource.constBoolShowButtonsUserDb, out _showButtonsUserDb);
            bool.TryParse(CatalogueResource.constBoolShowPdfCreatorButton, out _showPdfCreatorButton);
            bool.TryParse(CatalogueResource.constBoolShowImageButtons, out _showImageButtons);
            bool.TryParse(CatalogueResource.constBoolShowLabelButtons, out _showLabelButtons);
            bool.TryParse(CatalogueResource.constShowDatabaseSelection, out _showDatabaseSelection);
            bool.TryParse(CatalogueResource.constShowRegionSelection, out _showRegionSelection);
            // At least one button style is always shown: when both flags are off, the image
            // buttons are used.
            if (!_showImageButtons && !_showLabelButtons)
                _showImageButtons = true;

            // Colors and fonts must be read before the styling below, which assigns them to
            // controls.
            ReadColorsFromResource();
            ReadFontsFromResource();
            // Searchlabel
            lblSearch.Font = _normFont;
            lblSearch.Text = CatalogueResource.SearchTitleText;
            lblSearch.ForeColor = _colSearchLabelColor;
            // Exitlabel
            lblExit.Font = _normFont;
            lblExit.Text = CatalogueResource.ExitTitleText;
            lblExit.ForeColor = _colExitLabelColor;
            // Search clear button
            if (btnClearSearch.Image == null)
            {
                // Text is put on the clear button only when it has no image.
                btnClearSearch.Font = _normFont;
                btnClearSearch.ForeColor = _colClearSearchLabelColor;
                btnClearSearch.Text = CatalogueResource.ClearSearchTitleText;
            }
            var toolTip = new ToolTip();
            toolTip.SetToolTip(btnClearSearch, CatalogueResource.ClearSearchTitleText);
            // Found label
            lblFound.Font = _smallFont;
            lblFound.ForeColor = _colFoundLabelColor;
            // Version label
            lblVersion.Font = _versionFont;
            lblVersion.ForeColor = _colVersionLabelColor;
            // Zu Dialux Send Label
            lblAddTODB.Font = _sendLblFont;
            lblSendToDialux.Font = _sendLblFont;
            lblExportPhotometry.Font = _sendLblFont;
            lbCreatePdf.Font = _sendLblFont;
            // SearchRegion Selection Labels
            lblSelectedRegion.Font = _normFont;
            lblSelectedDatabase.Font = _normFont;
            // Clear Search Button
            btnClearSearch.FlatAppearance.BorderColor = _colButtonBorder;
            btnClearSearch.FlatAppearance.MouseDownBackColor = _colButtonClick;
            btnClearSearch.FlatAppearance.MouseOverBackColor = _colButtonMouseOver;
            btnClearSearch.Font = _normFont;
            ttToolTips.SetToolTip(btnClearSearch, CatalogueResource.ClearSearchTitleText);

            // Add To Dialux Button
            btnUseArticleInDx.FlatAppearance.BorderColor = _colButtonBorder;
            btnUseArticleInDx.FlatAppearance.MouseDownBackColor = _colButtonClick;
            btnUseArticleInDx.FlatAppearance.MouseOverBackColor = _colButtonMouseOver;
            btnUseArticleInDx.Font = _normFont;
            ttToolTips.SetToolTip(btnUseArticleInDx, CatalogueResource.SendToDialuxButtonToolTipText);

            // Export LDT Button
            btnExportLdt.FlatAppearance.BorderColor = _colButtonBorder;
            btnExportLdt.FlatAppearance.MouseDownBackColor = _colButtonClick;
            btnExportLdt.FlatAppearance.MouseOverBackColor = _colButtonMouseOver;
            btnExportLdt.Font = _normFont;

            // PDF Creator
            btnPdfCreator.FlatAppearance.BorderColor = _colButtonBorder;
            btnPdfCreator.FlatAppearance.MouseDownBackColor = _colButtonClick;
            btnPdfCreator.FlatAppearance.MouseOverBackColor = _colButtonMouseOver;
            btnPdfCreator.Font = _normFont;
            ttToolTips.SetToolTip(btnPdfCreator, CatalogueResource.CreatePdfToolTipText);

            ttToolTips.SetToolTip(btnExportLdt, CatalogueResource.SavePhotometryButtonToolTip);
            lblSendToDialux.Text = CatalogueResource.SendToDialuxButtonToolTipText;
            lbCreatePdf.Text = CatalogueResource.CreatePdfToolTipText;
            lblAddTODB.Text = CatalogueResource.SendToMyDatabaseButtonToolTip;
            lblExportPhotometry.Text = CatalogueResource.SavePhotometryLabelText;

            tabSearch.Font = _tabFont;
            tabSearch.ForeColor = _colTabNotSelectedColor;
            tabDetail.Font = _tabFont;
            tabDetail.ForeColor = _colTabNotSelectedColor;
            tabUpdate.Font = _tabFont;
            tabUpdate.ForeColor = _colTabNotSelectedColor;
            tabManuf.Font = _tabFont;
            tabManuf.ForeColor = _colTabNotSelectedColor;
            // Result list
            dgvResult.RowsDefaultCellStyle.SelectionBackColor = _colListHighlightBackColor;
            dgvResult.RowsDefaultCellStyle.SelectionForeColor = _colListHighlightForeColor;
            dgvResult.RowsDefaultCellStyle.BackColor = _colListNormBackColor;
            dgvResult.RowsDefaultCellStyle.ForeColor = _colListNormForeColor;
            dgvResult.AlternatingRowsDefaultCellStyle.SelectionBackColor = _colListHighlightBackColor;
            dgvResult.AlternatingRowsDefaultCellStyle.SelectionForeColor = _colListHighlightForeColor;
            dgvResult.AlternatingRowsDefaultCellStyle.BackColor = _colListAlternatingBackColor;
            dgvResult.AlternatingRowsDefaultCellStyle.ForeColor = _colListAlternatingForeColor;
            dgvResult.DefaultCellStyle.Font = _normFont;
            dgvResult.ColumnHeadersDefaultCellStyle.Font = _normFont;

            // Description text
            rtbDetail.Font = _normFont;
            rtbDetail.ForeColor = _colDescriptionForeColor;
            rtbDetail.BackColor = _colDescriptionBackColor;
            // Clicking into the HTML detail view hands focus to the tabDetail label.
            htmlDetailText.editControl.GotFocus += (s, args) => tabDetail.Focus();
            // The scrollbar check runs both when the view's visibility changes and when the form
            // is resized.
            htmlDetailText.VisibleChanged += OnHtmlDetailControlVisibleChanged;
            SizeChanged += OnHtmlDetailControlVisibleChanged;

            // Manufactorer text
            rtbManufText.ForeColor = _colManufForeColor;
            rtbManufText.Font = new Font(_normFont, FontStyle.Regular);
            rtbManufText.BackColor = _colManufBackColor;
            // The manufacturer text format is chosen by its prefix. A DOCTYPE sends it to the HTML
            // control, an RTF header loads it into the rich text box as RTF, and anything else is
            // shown as plain text.
            if (CatalogueResource.ManufacturerInformationText.StartsWith("<!DOCTYPE"))
            {
                htmlManufText.BackColor = _colManufBackColor;
                using (var sr = new StringReader(CatalogueResource.ManufacturerInformationText))
                {
                    htmlManufText.modelEdit.openDocument(sr);
                }
                htmlManufText.editControl.GotFocus += (s, args) => tabManuf.Focus();
                htmlManufText.VisibleChanged += OnHtmlManufControlVisibleChanged;
                SizeChanged += OnHtmlManufControlVisibleChanged;

                // Registers link handling on the elements of the loaded document, so it must
                // follow openDocument.
                CUtilities.SetHtmlLinkEventListener(htmlManufText.modelEdit.domDocument.childNodes.elements);
                rtbManufText.Visible = false;
                htmlManufText.Visible = true;
            }
            else if (CatalogueResource.ManufacturerInformationText.StartsWith(@"{\rtf1"))
            {
                rtbManufText.Rtf = CatalogueResource.ManufacturerInformationText;
            }
            else
            {
                rtbManufText.Text = CatalogueResource.ManufacturerInformationText;
            }
            // These lines append to the designer text, so each label keeps its own prefix followed
            // by the address.
            lblMail.Text += CatalogueResource.constManufMail;
            lblMail.LinkColor = _colManufForeColor;
            lblMail.Font = new Font(_normFont, FontStyle.Regular);
            lblWeb.Text += CatalogueResource.constManufWebsite;
            lblWeb.LinkColor = Color.Red;
            lblWeb.Font = new Font(_normFont, FontStyle.Regular);
            lblWeb.LinkBehavior = LinkBehavior.NeverUnderline;

            lblSearchManufMail.Text += CatalogueResource.constManufMailPlugin;
            lblSearchManufMail.LinkColor = _colManufForeColor;
            lblSearchManufMail.Font = new Font(_normFont, FontStyle.Regular);
            lblSearchManufWeb.Text += CatalogueResource.constManufWebPlugin;
            lblSearchManufWeb.LinkColor = _colManufForeColor;
            lblSearchManufWeb.Font = new Font(_normFont, FontStyle.Regular);

            lblUpdateManufMail.Text += CatalogueResource.constManufMailPlugin;
            lblUpdateManufMail.LinkColor = _colManufForeColor;
            lblUpdateManufMail.Font = new Font(_normFont, FontStyle.Regular);
            lblUpdateManufWeb.Text += CatalogueResource.constManufWebPlugin;
            lblUpdateManufWeb.LinkColor = _colManufForeColor;
            lblUpdateManufWeb.Font = new Font(_normFont, FontStyle.Regular);

            #region Initialization of clickable areas
            // Expected shape: a ClickAreaDefinition element whose children are language nodes
            // named default or l plus the GUI LCID. Under them are nodes named after controls,
            // then elements with an ID attribute, whose children PosX, PosY, SizeX, SizeY and URL
            // carry their value in their first attribute.
            try
            {
                // ASCII encoding turns any non-ASCII character in the resource into a question
                // mark before parsing.
                var byteEncode = new ASCIIEncoding();
                var bytesText = byteEncode.GetBytes(CatalogueResource.ClickArea);
                var doc = new XmlDocument();
                doc.Load(new MemoryStream(bytesText));
                XmlNodeList cnlClickarea = doc.GetElementsByTagName("ClickAreaDefinition")[0].ChildNodes;
                foreach (XmlNode nLang in cnlClickarea)
                {
                    // The node name is lowercased before it is compared with l plus the GUI LCID,
                    // while default must match exactly.
                    if (Equals(nLang.Name, "default") || Equals(nLang.Name.ToLower(), string.Format("l{0}", _guiLanguageId)))
                    {
                        foreach (XmlNode nControl in nLang.ChildNodes)
                        {
                            // A control name that is not found on the form is skipped together
                            // with all of its areas.
                            Control ctrl = CUtilities.FindControl(this, nControl.Name);
                            if (ctrl != null)
                            {
                                // Detaching before attaching keeps a single handler per control
                                // even when both the default node and a language node name it.
                                ctrl.MouseMove -= OnControlMouseMove;
                                ctrl.MouseUp -= OnControlMouseUp;
                                ctrl.MouseMove += OnControlMouseMove;
                                ctrl.MouseUp += OnControlMouseUp;
                                foreach (XmlNode nElement in nControl.ChildNodes)
                                {
                                    // Elements without attributes cannot carry an ID, so they are
                                    // skipped.
                                    if (nElement.Attributes == null || nElement.Attributes.Count <= 0)
                                        continue;
                                    var area = new ClickAreaExpr();
                                    area.Control = ctrl.Name;
                                    area.Language = nLang.Name;
                                    foreach (XmlNode nAttribute in nElement.ChildNodes)
                                    {
                                        if (nAttribute.Attributes == null || nAttribute.Attributes.Count <= 0)
                                            continue;
                                        XmlAttribute attribute = nAttribute.Attributes[0];
                                        switch (nAttribute.Name)
                                        {
                                            case "PosX":
                                                // Convert.ToInt32 throws on a non-numeric value,
                                                // which ends the whole parse in the catch below.
                                                area.PosX = Convert.ToInt32(attribute.Value);
                                                break;
                                            case "PosY":
                                                area.PosY = Convert.ToInt32(attribute.Value);
                                                break;
                                            case "SizeX":
                                                area.SizeX = Convert.ToInt32(attribute.Value);
                                                break;
                                            case "SizeY":
                                                area.SizeY = Convert.ToInt32(attribute.Value);
                                                break;
                                            case "URL":
                                                area.URL = attribute.Value;
                                                break;
                                        } //switch
                                    }
                                    // An element that has attributes but no ID makes this lookup
                                    // throw, which ends parsing; the areas read so far are kept.
                                    string id = nElement.Attributes["ID"].Value;
                                    // Index assignment rather than Add, so a repeated ID replaces
                                    // the earlier area instead of throwing.
                                    _clickareas[id] = area;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //Do nothing, dll should work without clicking areas
            }
            #endregion

            // Tab top text
            tabSearch.Text = string.Empty;
            // The tab labels keep no text of their own: tab_Paint draws the resource title over
            // the tab image, and Tag holds the same title.
            tabDetail.Text = string.Empty;
            tabUpdate.Text = string.Empty;
            tabManuf.Text = string.Empty;
            tabSearch.Tag = CatalogueResource.TabSearchTitle;
            tabDetail.Tag = CatalogueResource.TabDetailsTitle;
            tabUpdate.Tag = CatalogueResource.TabUpdateTitle;
            tabManuf.Tag = CatalogueResource.TabManufTitle;

            lblSelectedDatabase.Text = CatalogueResource.SelectedDatabase;
            lblSelectedRegion.Text = CatalogueResource.SelectedRegion;

            var cultureInfo = new CultureInfo(2057); //is DIALux language dependent

            // Search categories
            foreach (Control c in m_SearchContainer.Controls)
            {
                // Each container control's designer text holds a search field key such as
                // group2_name. Matching keys are replaced with localized captions, and any other
                // text is left unchanged.
                switch (c.Text.ToLower(cultureInfo))
                {
                    case "group2_name":
                        c.Text = CatalogueResource.AssortmentCtrlText;
                        break;
                    case "group1_name":
                        c.Text = CatalogueResource.FamilyCtrlText;
                        break;
                    case "article_name":
                        c.Text = CatalogueResource.ArticleNameCtrlText;
                        break;
                    case "lamp_name":
                        c.Text = CatalogueResource.LampCtrlText;
                        break;
                    case "article_number":
                        c.Text = CatalogueResource.ArticleNoCtrlText;
                        break;
                    case "article_mountingtype":
                        c.Text = CatalogueResource.MountingTypeCtrlText;
                        break;
                    case "lamp_flux":
                        c.Text = CatalogueResource.FluxCtrlText;
                        break;
                    case "lamp_color":
                        c.Text = CatalogueResource.LampColourCtrlText;
                        break;
                    case "equipment_nrlamps":
                        c.Text = CatalogueResource.NumberLampsCtrlText;
                        break;
                    case "article_producttype":
                    case "article_producttypename":
                        c.Text = CatalogueResource.ProductTypeCtrlText;
                        break;
                }
                c.Font = _normFont;

                // lblSearch is excluded here, so it keeps the search label color set above.
                if (c is Label && c.Name != lblSearch.Name)
                {
                    c.ForeColor = _colSearchBoxLabelColor;
                }
                else if (c is SearchBox)
                {
                    c.ForeColor = _colSearchBoxContentColor;
                }
            }
            cbSelectedRegion.Font = _normFont;
            cbSelectedRegion.ForeColor = _colSearchBoxContentColor;
            cbSelectedDatabase.Font = _normFont;
            cbSelectedDatabase.ForeColor = _colSearchBoxContentColor;
            cbSelectedDatabase.Visible = _showDatabaseSelection;
            lblSelectedDatabase.Visible = _showDatabaseSelection;
            cbSelectedRegion.Visible = _showRegionSelection;
            lblSelectedRegion.Visible = _showRegionSelection;

            // Every registry database gets an opened DBA, stored under its registry label.
            var databaseInfos = _registryManager.GetCatalogueInfo().Databases;
            foreach (var databaseInfo in databaseInfos)
            {
                var databasePath = databaseInfo.DatabasePath;
                var isDefaultDatabase = databaseInfo.Label.ToLower().Equals("default");
                var databaseFolderExists = Directory.Exists(databaseInfo.DatabasePath);
                var catalogueFileExists = File.Exists(Path.Combine(databaseInfo.DatabasePath, "Catalogue.dxb"));
                // A default entry whose folder or Catalogue.dxb is missing falls back to the
                // parent folder, so a path Root\Db is opened as Root.
                if (isDefaultDatabase && (!databaseFolderExists || !catalogueFileExists))
                    databasePath = Path.GetFullPath(Path.Combine(databasePath, ".."));
                // The connection is opened here and stays open; GetDatabaseInfo reads timestamps
                // and labels through it.
                var dba = new DBA(Path.Combine(databasePath, "Catalogue.dxb"));
                dba.OpenDBConnection();
                _dbas.Add(databaseInfo.Label, dba);
            }
            // This is only a projection in registry order, not a sort. GetDatabaseInfo needs _dbas
            // filled by the loop above, and since Select is lazy it runs while the items are added
            // below.
            var sortedDatabases = databaseInfos.Select(GetDatabaseInfo);

            // The items are DatabaseInfo objects shown by their Name;
            // cbSelectedDatabase_SelectedIndexChanged casts SelectedItem back to read its Path.
            cbSelectedDatabase.DisplayMember = "Name";
            cbSelectedDatabase.Items.Clear();
            foreach (var database in sortedDatabases)
            {
                cbSelectedDatabase.Items.Add(database);
            }

            // The selection panel is shown when either selection is enabled.
            panRegionSelection.Visible = _showDatabaseSelection || _showRegionSelection;

            // Both update states start as not available; FirstCheckForUpdates sets them later from
            // a worker thread.
            TranslateUpdatePage();
            SetCatalogueUpdateAvailable(false);
            SetDatabaseUpdateAvailable(false);
            InitializeFunctionButtons();
            dgvUpdate.Rows.Clear();
        }

        private void TranslateUpdatePage()
        {
            lblCatalogueUpdate.Text = CatalogueResource.CatalogueUpdate;
            lblDatabaseUpdate.Text = CatalogueResource.DatabaseUpdate;
            colDatabase.HeaderText = CatalogueResource.AvailableDatabases;
            colDatabaseDate.HeaderText = CatalogueResource.DatabaseDate;
            colUpdateAvailable.HeaderText = CatalogueResource.UpdateAvailable;
            colDownloadSize.HeaderText = CatalogueResource.DownloadSize;
            colDownload.HeaderText = CatalogueResource.StartDownload;
        }

        /// <summary>
        /// Rebuilds the region list for the current database. Item 0 is the neutral entry meaning
        /// no region filter, followed by every distinct Name value of Region rows in the search
        /// table, in the order first met. Setting SelectedIndex 0 after Clear raises
        /// cbSelectedRegion_SelectedIndexChanged, which reloads the unfiltered search table.
        /// </summary>
        private void FillRegionList()
        {
            cbSelectedRegion.Items.Clear();
            cbSelectedRegion.Items.Add(CatalogueResource.constNeutralItemRegion);
            var dbSearchTable = _newDbAccess.GetDataBaseSearchTable(_databaseLanguageId);
            var allRegions = dbSearchTable.Rows.Cast<DataRow>().Where(x => x["ProductPart"].ToString() == "Region" && x["Category"].ToString() == "Name").Select(x => x["Value"].ToString()).Distinct().ToList();
            allRegions.ForEach(x => cbSelectedRegion.Items.Add(x));
            cbSelectedRegion.SelectedIndex = 0;
        }

        /// <summary>
        /// Image buttons and label buttons are toggled independently. The PDF button also needs its
        /// own flag, and the add-to-database label also needs the user-database flag.
        /// </summary>
        private void InitializeFunctionButtons()
        {
            btnUseArticleInDx.Visible = _showImageButtons;
            btnExportLdt.Visible = _showImageButtons;
            btnPdfCreator.Visible = _showImageButtons && _showPdfCreatorButton;

            lblAddTODB.Visible = _showLabelButtons && _showButtonsUserDb;
            lblSendToDialux.Visible = _showLabelButtons;
            lblExportPhotometry.Visible = _showLabelButtons;
            lbCreatePdf.Visible = _showLabelButtons;
        }

        /// <summary>
        /// Parses names, pixel sizes and styles, then builds the fonts. The selected-tab font is
        /// not built here; TabChange creates it each time from the stored name, size and selected
        /// style.
        /// </summary>
        private void ReadFontsFromResource()
        {
            // ConstFonts and styles
            _normFontSizeInPx = CUtilities.GetFontSizeFromString(CatalogueResource.constNormFontSize);
            _normFontName = CatalogueResource.constNormFontName;
            _normFontStyle = CUtilities.GetFontStyleFromString(CatalogueResource.constNormFontStyle);
            _smallFontSizeInPx = CUtilities.GetFontSizeFromString(CatalogueResource.constFontSmallSize);
            _smallFontName = CatalogueResource.constFontSmallName;
            _smallFontStyle = CUtilities.GetFontStyleFromString(CatalogueResource.constFontSmallStyle);
            _tabFontSizeInPx = CUtilities.GetFontSizeFromString(CatalogueResource.constTabFontSize);
            _tabFontName = CatalogueResource.constTabFontName;
            _tabFontStyle = CUtilities.GetFontStyleFromString(CatalogueResource.constTabFontStyle);
            _tabSelFontStyle = CUtilities.GetFontStyleFromString(CatalogueResource.constTabSelFontStyle);
            _versionFontSizeInPx = CUtilities.GetFontSizeFromString(CatalogueResource.constVersionFontSize);
            _versionFontName = CatalogueResource.constVersionFontName;
            _versionFontStyle = CUtilities.GetFontStyleFromString(CatalogueResource.constVersionFontStyle);
            _sendLblFontSizeInPx = CUtilities.GetFontSizeFromString(CatalogueResource.constSendLblFontSize);
            _sendLblFontName = CatalogueResource.constSendLblFontName;
            _sendLblFontStyle = CUtilities.GetFontStyleFromString(CatalogueResource.constSendLblFontFontStyle);

            _sendLblFont = new Font(_sendLblFontName, _sendLblFontSizeInPx, _sendLblFontStyle, FontGraphicsUnit);
            _normFont = new Font(_normFontName, _normFontSizeInPx, _normFontStyle, FontGraphicsUnit);
            _smallFont = new Font(_smallFontName, _smallFontSizeInPx, _smallFontStyle, FontGraphicsUnit);
            _tabFont = new Font(_tabFontName, _tabFontSizeInPx, _tabFontStyle, FontGraphicsUnit);
            _versionFont = new Font(_versionFontName, _versionFontSizeInPx, _versionFontStyle, FontGraphicsUnit);
        }

        private void ReadColorsFromResource()
        {
            _colSearchBoxLabelColor = CUtilities.GetColorFromString(CatalogueResource.constColorSearchBoxLabel);
            _colSearchBoxContentColor = CUtilities.GetColorFromString(CatalogueResource.constColorSearchBoxContent);
            _colFoundLabelColor = CUtilities.GetColorFromString(CatalogueResource.constColorFoundLabel);
            _colSearchLabelColor = CUtilities.GetColorFromString(CatalogueResource.constColorSearchLabel);
            _colVersionLabelColor = CUtilities.GetColorFromString(CatalogueResource.constColorVersionLabel);
            _colExitLabelColor = CUtilities.GetColorFromString(CatalogueResource.constColorExitLabel);
            _colClearSearchLabelColor = CUtilities.GetColorFromString(CatalogueResource.constColorClearSearchLabel);

            _colListHighlightForeColor = CUtilities.GetColorFromString(CatalogueResource.constColorListHighlightFore);
            _colListHighlightBackColor = CUtilities.GetColorFromString(CatalogueResource.constColorListHighlightBack);
            _colListAlternatingForeColor = CUtilities.GetColorFromString(CatalogueResource.constColorListAlternatingFore);
            _colListAlternatingBackColor = CUtilities.GetColorFromString(CatalogueResource.constColorListAlternatingBack);
            _colListNormForeColor = CUtilities.GetColorFromString(CatalogueResource.constColorListNormFore);
            _colListNormBackColor = CUtilities.GetColorFromString(CatalogueResource.constColorListNormBack);

            _colManufForeColor = CUtilities.GetColorFromString(CatalogueResource.constColorManufFore);
            _colManufBackColor = CUtilities.GetColorFromString(CatalogueResource.constColorManufBack);
            _colDescriptionForeColor = CUtilities.GetColorFromString(CatalogueResource.constColorDescriptionTextFore);
            _colDescriptionBackColor = CUtilities.GetColorFromString(CatalogueResource.constColorDescriptionTextBack);

            _colTabSelectedColor = CUtilities.GetColorFromString(CatalogueResource.constColorTabSelected);
            _colTabNotSelectedColor = CUtilities.GetColorFromString(CatalogueResource.constColorTabNotSelected);
            _colBorderColor = CUtilities.GetColorFromString(CatalogueResource.constColorBorder);

            _colButtonBorder = CUtilities.GetColorFromString(CatalogueResource.constColorButtonBorder);
            _colButtonClick = CUtilities.GetColorFromString(CatalogueResource.constColorButtonClick);
            _colButtonMouseOver = CUtilities.GetColorFromString(CatalogueResource.constColorButtonMouseOver);
            CUtilities.GetColorFromString(CatalogueResource.constColorLblSend);
        }

        /// <summary>
        /// Hides the vertical scrollbar of the HTML detail view when the control is taller than the
        /// scrollbar's Maximum. A 300 px high control hides a scrollbar whose Maximum is 250, and
        /// keeps one whose Maximum is 400.
        /// </summary>
        private void OnHtmlDetailControlVisibleChanged(object sender, EventArgs eventArgs)
        {
            foreach (var control in htmlDetailText.control.Controls)
            {
                if (control is VScrollBar)
                {
                    var scrollbar = control as ScrollBar;
                    var actualHtmlDetailControlHeight = htmlDetailText.Height;
                    var maxScrollbarValue = scrollbar.Maximum;
                    if (actualHtmlDetailControlHeight > maxScrollbarValue)
                        scrollbar.Visible = false;
                }
            }
        }

        /// <summary>
        /// Same check for the manufacturer HTML view; it is wired only when the manufacturer text
        /// is HTML.
        /// </summary>
        private void OnHtmlManufControlVisibleChanged(object sender, EventArgs eventArgs)
        {
            foreach (var control in htmlManufText.control.Controls)
            {
                if (control is VScrollBar)
                {
                    var scrollbar = control as ScrollBar;
                    var actualHtmlManufControlHeight = htmlManufText.Height;
                    var maxScrollbarValue = scrollbar.Maximum;
                    if (actualHtmlManufControlHeight > maxScrollbarValue)
                        scrollbar.Visible = false;
                }
            }
        }

        /// <summary>
        /// Shows the hand cursor while the pointer is inside any click area of the sender, and the
        /// default cursor otherwise. The cursor is reset to default for each area of this control
        /// before that area is tested, and a hit ends the loop with the hand cursor kept.
        /// </summary>
        private void OnControlMouseMove(object sender, MouseEventArgs args)
        {
            var ctrl = (Control)sender;
            foreach (KeyValuePair<string, ClickAreaExpr> entry in _clickareas)
            {
                ClickAreaExpr area = entry.Value;
                if (Equals(area.Control, ctrl.Name))
                {
                    ctrl.Cursor = Cursors.Default;
                    // if rectangle is hit change cursor to hand and return
                    if (IsInRectangle(area, new Point(args.X, args.Y)))
                    {
                        ctrl.Cursor = Cursors.Hand;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the URL of the first click area of the sender that contains the release point;
        /// areas of other controls are skipped.
        /// </summary>
        private void OnControlMouseUp(object sender, MouseEventArgs args)
        {
            var ctrl = (Control)sender;
            foreach (var entry in _clickareas)
            {
                ClickAreaExpr area = entry.Value;
                if (!Equals(area.Control, ctrl.Name))
                    continue;
                // If rectangle is hit open the URL and return
                if (IsInRectangle(area, new Point(args.X, args.Y)))
                {
                    CUtilities.StartApplication(area.URL, string.Empty, CUtilities.WindowStyle.Norm, false, false);
                    break;
                }
            }
        }

        /// <summary>
        /// Edges are inclusive: with PosX 10 and SizeX 20, X values from 10 to 30 hit, a span 21
        /// pixels wide.
        /// </summary>
        private static bool IsInRectangle(ClickAreaExpr expr, Point point)
        {
            return (point.X >= expr.PosX)
                   && (point.X <= (expr.PosX + expr.SizeX))
                   && (point.Y >= expr.PosY)
                   && (point.Y <= (expr.PosY + expr.SizeY));
        }

        /// <summary>
        /// Resets all four tabs to the unselected look and hides the three panels, then styles and
        /// shows only the chosen tab. Search and Detail share panSearch: Search shows the search
        /// container and hides rtbDetail, and Detail does the reverse. The chosen tab is brought to
        /// the front last, so it overlaps its neighbours.
        /// </summary>
        private void TabChange(Tabs tab)
        {
            Tabs oldStatus = _currentTab;
            panSearch.Hide();
            panUpdate.Hide();
            panManuf.Hide();
            _currentTab = tab;
            // Tab Search
            DeEmphasizeText(tabSearch);
            tabSearch.ForeColor = _colTabNotSelectedColor;
            tabSearch.Font = _tabFont;
            tabSearch.Image = CatalogueResource.Tab_;
            tabSearch.SendToBack();
            // Tab Details
            DeEmphasizeText(tabDetail);
            tabDetail.ForeColor = _colTabNotSelectedColor;
            tabDetail.Font = _tabFont;
            tabDetail.Image = CatalogueResource.Tab_;
            tabDetail.SendToBack();
            // Tab Update
            DeEmphasizeText(tabUpdate);
            tabUpdate.ForeColor = _colTabNotSelectedColor;
            tabUpdate.Font = _tabFont;
            tabUpdate.Image = CatalogueResource.Tab_;
            tabUpdate.SendToBack();
            // The update badge is kept above the update tab, which was just sent to the back.
            pbNewUpdate.BringToFront();
            // Both update link labels start at the right edge of the wider of the two caption
            // labels.
            var labelLeft = Math.Max(lblDatabaseUpdate.Right, lblCatalogueUpdate.Right);
            lblDatabaseUpdateLink.Left = labelLeft;
            lblCatalogueUpdateLink.Left = labelLeft;

            //Tab Manufactorer
            DeEmphasizeText(tabManuf);
            tabManuf.ForeColor = _colTabNotSelectedColor;
            tabManuf.Font = _tabFont;
            // The manufacturer tab uses the Tab and TabSel images, while the other three tabs use
            // Tab_ and Tab_Sel.
            tabManuf.Image = CatalogueResource.Tab;
            tabManuf.SendToBack();

            switch (_currentTab)
            {
                case Tabs.Search:
                    EmphasizeText(tabSearch);
                    tabSearch.ForeColor = _colTabSelectedColor;
                    // A new font in the selected style is created on every switch.
                    tabSearch.Font = new Font(_tabFontName, _tabFontSizeInPx, _tabSelFontStyle, FontGraphicsUnit);
                    tabSearch.Image = CatalogueResource.Tab_Sel;
                    m_SearchContainer.Show();
                    rtbDetail.Hide();
                    panSearch.Show();
                    tabSearch.BringToFront();
                    break;
                case Tabs.Detail:
                    EmphasizeText(tabDetail);
                    tabDetail.ForeColor = _colTabSelectedColor;
                    tabDetail.Font = new Font(_tabFontName, _tabFontSizeInPx, _tabSelFontStyle, FontGraphicsUnit);
                    tabDetail.Image = CatalogueResource.Tab_Sel;
                    m_SearchContainer.Hide();
                    rtbDetail.Show();
                    panSearch.Show();
                    tabDetail.BringToFront();
                    break;
                case Tabs.Update:
                    EmphasizeText(tabUpdate);
                    tabUpdate.ForeColor = _colTabSelectedColor;
                    tabUpdate.Font = new Font(_tabFontName, _tabFontSizeInPx, _tabSelFontStyle, FontGraphicsUnit);
                    tabUpdate.Image = CatalogueResource.Tab_Sel;
                    panUpdate.Show();
                    tabUpdate.BringToFront();
                    break;
                case Tabs.Manuf:
                    EmphasizeText(tabManuf);
                    tabManuf.ForeColor = _colTabSelectedColor;
                    tabManuf.Font = new Font(_tabFontName, _tabFontSizeInPx, _tabSelFontStyle, FontGraphicsUnit);
                    tabManuf.Image = CatalogueResource.TabSel;
                    panManuf.Show();
                    tabManuf.BringToFront();
                    break;
            }
        }

        /// <summary>
        /// Builds the version label text. The database version comes from the first manufacturer
        /// info, in the database language and else in language 0; constVersionSource decides
        /// whether that, the resource version, both, or nothing is shown. Enum.Parse throws on a
        /// name that is not a VersionNumberSource member.
        /// </summary>
        private string GetVersionString()
        {
            VersionNumberSource source = (VersionNumberSource)Enum.Parse(typeof(VersionNumberSource), CatalogueResource.constVersionSource);
            ManufacturerInfo manufacturerInfo = _newDbAccess.Dba.GetManufacturerInfoList().FirstOrDefault();
            string databaseVersion = string.Empty;
            if (manufacturerInfo != null)
            {
                databaseVersion = manufacturerInfo.GetDBVersion(_databaseLanguageId);
                if (string.IsNullOrWhiteSpace(databaseVersion))
                {
                    databaseVersion = manufacturerInfo.GetDBVersion(0);
                }
            }
            switch (source)
            {
                case VersionNumberSource.ResourcesOnly:
                    return CatalogueResource.VersionInformation;
                case VersionNumberSource.DatabaseOnly:
                    return databaseVersion;
                case VersionNumberSource.DatabaseResourcesFallback:
                    // Falls back to the resource version when the database gives no version or
                    // only whitespace.
                    return !string.IsNullOrWhiteSpace(databaseVersion) ? databaseVersion : CatalogueResource.VersionInformation;
                case VersionNumberSource.Both:
                    return string.Format(CatalogueResource.VersionFormat, databaseVersion, CatalogueResource.VersionInformation);
                case VersionNumberSource.None:
                    return string.Empty;
                default:
                    throw new InvalidOperationException("Unknown version number source: " + CatalogueResource.constVersionSource);
            }
        }
        /// <summary>
        /// load URL from resource manager
        /// </summary>
        private void LoadManufPage()
        {
            CUtilities.StartApplication(_strManufWebsite, string.Empty, CUtilities.WindowStyle.Norm, false, false);
        }

        /// <summary>
        /// Bolds the control only when bold emphasis is enabled and its font is not already bold;
        /// Refresh repaints it in either case.
        /// </summary>
        private void EmphasizeText(Control sender)
        {
            if (_emphasizeBold && !sender.Font.Bold)
            {
                sender.Font = new Font(sender.Font, FontStyle.Bold);
            }
            sender.Refresh();
        }

        private void DeEmphasizeText(Control sender)
        {
            if (_emphasizeBold && sender.Font.Bold)
            {
                sender.Font = new Font(sender.Font, FontStyle.Regular);
            }
            sender.Refresh();
        }

        /// <summary>
        /// Picks the row whose details to show: the first selected row, or the first row when
        /// firstDisplay is set and nothing is selected; without either it returns. Tables with
        /// description and picture id columns use the id-based overload, others the article-based
        /// one, and ids that do not parse become -1.
        /// </summary>
        private void ShowAdditionalData(bool firstDisplay)
        {
            DataGridViewRow dgvRow;
            if (dgvResult.SelectedRows.Count > 0)
                dgvRow = dgvResult.SelectedRows[0];
            else if (firstDisplay && dgvResult.Rows.Count > 0)
                dgvRow = dgvResult.Rows[0];
            else
                return;

            int ldcId;
            if (!int.TryParse(dgvRow.Cells[LdcColumnName].Value.ToString(), out ldcId))
                ldcId = -1;
            int picId;
            int descId;
            if (dgvResult.Columns.Contains(DescIdColumnName) && dgvResult.Columns.Contains(ArtPicColumnName))
            {
                if (!int.TryParse(dgvRow.Cells[ArtPicColumnName].Value.ToString(), out picId))
                    picId = -1;
                if (!int.TryParse(dgvRow.Cells[DescIdColumnName].Value.ToString(), out descId))
                    descId = -1;
                ShowAdditionalData(picId, ldcId, descId);
            }
            else
            {
                int articleId;
                if (!int.TryParse(dgvRow.Cells[ArticleIdColumnName].Value.ToString(), out articleId))
                    articleId = -1;

                ShowAdditionalData(articleId, ldcId);
            }
        }
        /// <summary>
        /// Article-based variant: description, image and LDC are looked up by article id. The
        /// description format is chosen by prefix as for the manufacturer text, and the LDC call is
        /// passed pbLDC.Width + 2.
        /// </summary>
        private void ShowAdditionalData(int artId, int ldcId)
        {
            var descriptionText = _newDbAccess.GetProductDescription(artId, _databaseLanguageId);
            if (descriptionText.StartsWith("<!DOCTYPE"))
            {
                using (var sr = new StringReader(descriptionText))
                {
                    htmlDetailText.modelEdit.openDocument(sr);
                }
                CUtilities.SetHtmlLinkEventListener(htmlDetailText.modelEdit.domDocument.childNodes.elements);
                rtbDetail.Visible = false;
                htmlDetailText.Visible = true;
            }
            else if (descriptionText.StartsWith(@"{\rtf1"))
            {
                rtbDetail.Rtf = descriptionText;
                rtbDetail.Visible = true;
                htmlDetailText.Visible = false;
            }
            else
            {
                rtbDetail.Text = descriptionText;
                rtbDetail.Visible = true;
                htmlDetailText.Visible = false;
            }
            pbPicture.Image = _newDbAccess.GetProductImage(artId, _databaseLanguageId);
            pbLDC.Image = _newDbAccess.GetProductLdc(ldcId, _databaseLanguageId, pbLDC.Width + 2);
        }
        /// <summary>
        /// Id-based variant: description, picture and LDC each load in their own try, so a failure
        /// in one clears only that view. Non-HTML text is shown as plain text after the configured
        /// invalid characters are removed, so this path has no RTF case.
        /// </summary>
        private void ShowAdditionalData(int artPicId, int ldcId, int descId)
        {
            var descriptionText = _newDbAccess.GetProductDescriptionById(descId, _databaseLanguageId);
            rtbDetail.Clear();
            try
            {
                descriptionText = ReplaceSpecialCharacters(descriptionText);
                if (descriptionText.StartsWith("<!DOCTYPE"))
                {
                    using (var sr = new StringReader(descriptionText))
                    {
                        htmlDetailText.modelEdit.openDocument(sr);
                    }
                    CUtilities.SetHtmlLinkEventListener(htmlDetailText.modelEdit.domDocument.childNodes.elements);
                    rtbDetail.Visible = false;
                    htmlDetailText.Visible = true;
                }
                else
                {
                    rtbDetail.Text = RemoveInvalidCharacters(descriptionText);
                    rtbDetail.Visible = true;
                    htmlDetailText.Visible = false;
                }
            }
            catch
            {
                // A failure while converting or loading the text leaves the detail view empty.
                rtbDetail.Clear();
            }

            try
            {
                pbPicture.Image = _newDbAccess.GetProductImageById(artPicId, _databaseLanguageId);
            }
            catch
            {
                pbPicture.Image = null;
            }

            try
            {
                pbLDC.Image = _newDbAccess.GetProductLdc(ldcId, _databaseLanguageId, pbLDC.Width + 2);
            }
            catch
            {
                pbLDC.Image = null;
            }
        }

        /// <summary>
        /// constInvalidCharacters is a comma-separated list of decimal character codes. Each
        /// parsable entry removes every occurrence of that character, and entries that do not parse
        /// are ignored; the list 9,x removes all tab characters and skips x.
        /// </summary>
        private string RemoveInvalidCharacters(string dirtyText)
        {
            string cleanText = dirtyText;
            string[] charsToRemove = CatalogueResource.constInvalidCharacters.Split(new char[] { ',' });
            int iCharNr;
            foreach (string sCharNr in charsToRemove)
            {
                if (int.TryParse(sCharNr, out iCharNr))
                {
                    char cCharToRemove = (char)iCharNr;
                    cleanText = cleanText.Replace(cCharToRemove.ToString(), string.Empty);
                }
            }
            return cleanText;
        }

        /// <summary>
        /// Replaces each full-width colon with an ASCII colon followed by a space.
        /// </summary>
        private string ReplaceSpecialCharacters(string dirtyText)
        {
            return dirtyText.Replace(@"：", ": ");
        }

        /// <summary>
        /// Sizes columns to their content, then adds the spare width to one visible column. The
        /// loop overwrites firstColumn on every visible column, so it ends at the last one. With a
        /// client width of 600 and visible widths summing to 450, the spare is 147, and subtracting
        /// a 17 px scrollbar when not all rows fit leaves 130 px to add.
        /// </summary>
        private void SetColumnsInResult()
        {
            dgvResult.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader);
            int columnWidth = 0;
            int firstColumn = -1;
            foreach (DataGridViewColumn col in dgvResult.Columns)
            {
                if (!col.Visible) continue;

                columnWidth += col.Width;
                firstColumn = col.Index;
            }
            int scrollWidth = dgvResult.ClientRectangle.Width - columnWidth - 3;
            // DisplayedRowCount(true) also counts partly shown rows; fewer than all rows means a
            // vertical scrollbar takes width.
            if (dgvResult.DisplayedRowCount(true) < dgvResult.RowCount)
            {
                scrollWidth -= SystemInformation.VerticalScrollBarWidth;
            }

            if (scrollWidth > 0 && firstColumn > -1)
            {
                dgvResult.Columns[firstColumn].Width = dgvResult.Columns[firstColumn].Width + scrollWidth;
            }
        }

        /// <summary>
        /// Close raises FormClosing, which deletes the session PDFs and saves the selections,
        /// before Application.Exit ends the message loops.
        /// </summary>
        private void CloseApplication()
        {
            Close();
            Application.Exit();
        }

        /// <summary>
        /// Load order matters. Old temp PDFs are deleted, InitDialog builds everything, and
        /// restoring the saved database and region indexes runs LoadDatabase and the region filter
        /// through the SelectedIndexChanged handlers. Only then are the version label, start tab
        /// and sort applied and the form shown, after which update checks start on a worker task.
        /// </summary>
        private void Catalogue_Load(object sender, EventArgs e)
        {
            DeleteOldPdfFiles();
            // Attached before the database is selected below, so the first result fill is already
            // observed; FillList's guard keeps its own rebinding from reaching this handler.
            dgvResult.SelectionChanged += dgvResult_SelectionChanged;
            if (!_cancelLoading)
            {
                _splashScreen.PerformStep();
                _splashScreen.TopMost = false;
            }

            _splashScreen.PerformStep();
            try
            {
                InitDialog();
                // Saved indexes below 1 and indexes past the end of the list both become 0.
                // Setting the database index loads that database through its handler; the region
                // index raises its handler only when it differs from the 0 that FillRegionList
                // already set.
                int lastDatabaseIndex = Settings.Default.LastDatabaseIndex;
                if (lastDatabaseIndex < 1)
                    lastDatabaseIndex = 0;
                int lastRegionIndex = Settings.Default.LastRegionIndex;
                if (lastRegionIndex < 1)
                    lastRegionIndex = 0;
                cbSelectedDatabase.SelectedIndex = lastDatabaseIndex < cbSelectedDatabase.Items.Count ? lastDatabaseIndex : 0;
                cbSelectedRegion.SelectedIndex = lastRegionIndex < cbSelectedRegion.Items.Count ? lastRegionIndex : 0;
            }
            catch (OleDatabaseException)
            {
                // Only OleDatabaseException is handled here, and it cancels loading the same way a
                // constructor failure does.
                MessageBox.Show(CatalogueResource.errorLoadFailMsg, CatalogueResource.errorLoadFailTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _cancelLoading = true;
                Application.Exit();
            }

            // A cancelled load closes and exits without showing the form. The splash screen is
            // disposed on this path, while a successful load only hides it.
            if (_cancelLoading)
            {
                Close();
                Application.Exit();
                _splashScreen.Hide();
                _splashScreen.Dispose();
                return;
            }
            lblVersion.Text = GetVersionString();

            _splashScreen.PerformStep();
            TabChange(_startTab);
            tabDetail.Top = tabSearch.Top;
            tabUpdate.Top = tabSearch.Top;
            tabManuf.Top = tabSearch.Top;
            // The configured sort column is applied only when the result grid has that column.
            if (!String.IsNullOrEmpty(CatalogueResource.constSortedColumnName) && dgvResult.Columns.Contains(CatalogueResource.constSortedColumnName))
            {
                var sortedColumn = dgvResult.Columns[CatalogueResource.constSortedColumnName];
                if (sortedColumn != null) dgvResult.Sort(sortedColumn, ListSortDirection.Ascending);
            }
            _splashScreen.Hide();
            Show();
            dgvUpdate.DefaultCellStyle.SelectionBackColor = _colListHighlightBackColor;
            dgvUpdate.DefaultCellStyle.SelectionForeColor = Color.White;
            dgvUpdate.BackgroundColor = Color.White;
            // The update grid first shows local rows that offer no update; FirstCheckForUpdates
            // later replaces them with online data.
            FillUpdateList(GetDatabasesDataTableContent());
            // Runs on a pool thread, so everything it does to the form goes through Invoke or the
            // InvokeRequired wrappers.
            Task.Factory.StartNew(FirstCheckForUpdates);
        }

        /// <summary>
        /// Switches to another database file. It resets the found total, closes the previous
        /// connection and opens the new one, and after a message throws InvalidOperationException
        /// when the version check or the search table build fails. If the search table lacks the
        /// database language, language 0 is used from then on, for later databases too. It ends by
        /// reloading the search container and the region list.
        /// </summary>
        private void LoadDatabase(string databasePath)
        {
            _foundProductCounter = -1;
            _databasePath = databasePath;
            if (_newDbAccess != null)
                _newDbAccess.Dba.CloseDBConnection();
            _newDbAccess = new NewDbSupporter(_databasePath, string.Empty, CatalogueResource.SearchProfile);
            _newDbAccess.Dba.OpenDBConnection();

            if (!_newDbAccess.CheckDbVersion())
            {
                MessageBox.Show("Severe error!\r\nThe database version does not fit.\r\nThe catalogue has to be closed now.", "Severe error:", MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw new InvalidOperationException("The database version does not fit.");
            }

            if (!_newDbAccess.CheckAndBuildSearchTable(boolReduce: false, forceCheckAndCreate: false))
            {
                MessageBox.Show(CatalogueResource.CanNotBuildSearchTableMessage, CatalogueResource.CanNotBuildSearchTableTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw new InvalidOperationException(CatalogueResource.CanNotBuildSearchTableMessage);
            }
            if (!_newDbAccess.IsLanguageInSearchTable(_databaseLanguageId))
                _databaseLanguageId = 0;

            // The search table must be set before FillSearchBoxes and Reset, which work from it.
            m_SearchContainer.SearchTable = _newDbAccess.GetDataBaseSearchTable(_databaseLanguageId);
            m_SearchContainer.FillSearchBoxes(true);
            m_SearchContainer.Reset();
            lblVersion.Text = GetVersionString();

            FillRegionList();
        }

        /// <summary>
        /// Worker-thread update check. After a 500 ms pause it starts the detector, compares the
        /// downloaded catalogue release version with this build, and rebuilds the update grid from
        /// each database's online index. Only SerializationException and WebException are handled,
        /// and both mark the catalogue check as failed.
        /// </summary>
        private void FirstCheckForUpdates()
        {
            Thread.Sleep(millisecondsTimeout: 500);
            CheckForUpdates(this, EventArgs.Empty);

            var catalogueUpdateIndex = _registryManager.GetCatalogueInfo().CatalogueUpdateInfo;

            try
            {
                var catalogueUpdateInfo = GetUpdateReleaseInformationFromUri(catalogueUpdateIndex);
                var catalogueVersion = new Version(catalogueUpdateInfo.Version);
                var actualVersion = new Version(Application.ProductVersion);
                SetCatalogueUpdateAvailable(catalogueVersion > actualVersion);

                var updateData = GetUpdatesDataTableContent();
                FillUpdateList(updateData);
                Invoke(new MethodInvoker(() =>
                {
                    // Rows without a path or index URL in cells 5 and 6 get a plain dash cell in
                    // column 4. The others get a link cell with the download text, and any such
                    // row marks database updates as available. Row i matches updateData[i] because
                    // FillUpdateList added the rows in the same order just before.
                    for (int i = 0; i < dgvUpdate.Rows.Count; i++)
                    {
                        DataGridViewRow row = dgvUpdate.Rows[i];
                        if (row.Cells[5].Value == null || row.Cells[6].Value == null)
                        {
                            CUtilities.ReplaceCell(row, 4, new DataGridViewTextBoxCell());
                            row.Cells[4].Value = "-";
                            continue;
                        }
                        CUtilities.ReplaceCell(row, 4, new DataGridViewLinkCell());
                        row.Cells[4].Value = updateData[i][4];
                        SetDatabaseUpdateAvailable(true);
                    }
                }));
            }
            catch (Exception exception) when (exception is SerializationException || exception is WebException)
            {
                SetCatalogueUpdateError();
            }
        }

        /// <summary>
        /// Creates a new detector on every call, with all opened DBAs and this build's version;
        /// OnUpdateAvailable receives its result.
        /// </summary>
        private void CheckForUpdates(object sender, EventArgs e)
        {
            _updateDetector = new CatalogueUpdateDetector(_registryManager.GetCatalogueInfo(), _dbas, Application.ProductVersion);
            _updateDetector.UpdateCheckFinished += OnUpdateAvailable;
            _updateDetector.StartUpdateCheck();
        }

        /// <summary>
        /// Replaces all update rows. When called from another thread it calls itself again on the
        /// UI thread with Invoke and waits for it.
        /// </summary>
        private void FillUpdateList(IEnumerable<object[]> updateDatacontent)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<IEnumerable<object[]>>(FillUpdateList), new object[] { updateDatacontent });
                return;
            }
            dgvUpdate.Rows.Clear();
            foreach (object[] objects in updateDatacontent)
            {
                dgvUpdate.Rows.Add(objects);
            }
        }

        private void EnableDxButtons()
        {
            lblSendToDialux.Enabled = true;
            btnUseArticleInDx.Enabled = true;
        }

        private void DisableDxButtons()
        {
            lblSendToDialux.Enabled = false;
            btnUseArticleInDx.Enabled = false;
        }

        /// <summary>
        /// Deletes this session's PDFs, ignoring IOException, disposes the search container, aborts
        /// a running update check and saves the chosen database and region indexes. A SelectedIndex
        /// of -1 is stored unchanged, and Catalogue_Load reads it back as 0.
        /// </summary>
        private void dlgFrontend_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_pdfFiles != null)
            {
                foreach (string sFileName in _pdfFiles)
                {
                    try
                    {
                        File.Delete(sFileName);
                    }
                    catch (IOException)
                    {
                        // Do nothing //
                    }
                }
            }
            m_SearchContainer.Dispose();
            if (_updateDetector != null)
                _updateDetector.AbortUpdateCheck();
            Settings.Default.LastDatabaseIndex = cbSelectedDatabase.SelectedIndex;
            Settings.Default.LastRegionIndex = cbSelectedRegion.SelectedIndex;
            Settings.Default.Save();
        }

        /// <summary>
        /// Passes the ids left by the search boxes into the result query. When the container
        /// reports none (null), the region filter ids are used, and when both are null, null is
        /// passed on.
        /// </summary>
        private void m_SearchContainer_SelectionChanged(object sender, NewDatabaseSupport.SearchContainer.SelectionChangedArgs args)
        {
            if (_resultFields == null)
            {
                _resultFields = NewDbSupporter.ColumnsToEnumList(CatalogueResource.constQueryFields, ",");
            }
            var resultTable = _newDbAccess.GetResultTable(_databaseLanguageId, args.RemainingIds ?? _filteredIds, _resultFields);

            FillList(resultTable);
        }

        /// <summary>
        /// Binds a new result table to dgvResult, renames or hides known columns, widens one
        /// column, updates the found label and shows the details of the selected or first row. The
        /// guard drops nested calls and the selection events that the rebinding raises. For
        /// example, the first fill after loading a database with 250 rows sets the total to 250,
        /// and a later search returning 12 rows shows FoundText1, 12, FoundText2, 250.
        /// </summary>
        private void FillList(DataTable t)
        {
            if (_allowListSelectedItemChanged == 0)
            {
                _allowListSelectedItemChanged--;
                //Displaying the records in the list
                dgvResult.DataSource = t;
                // Translating the column headers
                var cultureInfo = new CultureInfo(2057); // is DIALux language dependent
                foreach (DataGridViewColumn col in dgvResult.Columns)
                {
                    if (col == null)
                        continue;
                    // Column names are matched in lower case, covering several spellings of the
                    // same field. Id, LDC and picture columns stay bound but hidden, and unknown
                    // columns show their own name as header.
                    switch (col.Name.ToLower(cultureInfo))
                    {
                        case "articleid":
                        case "producttext.articleid":
                        case "producttext.articleid as articleid":
                        case "articlenodeid":
                            {
                                col.HeaderText = ArticleIdColumnName;
                                col.Visible = false;
                                break;
                            }
                        case "article_descriptionid":
                            col.Visible = false;
                            break;
                        case "articlename":
                        case "producttext.articlename":
                        case "article_name":
                            col.HeaderText = CatalogueResource.ResultArticleNameColumnText;
                            break;
                        case "articleno":
                        case "producttext.articleno":
                        case "article_number":
                            col.HeaderText = CatalogueResource.ResultArticleNoColumnText;
                            break;
                        case "orderno":
                        case "producttext.orderno":
                            col.HeaderText = CatalogueResource.ResultOrderNoColumnText;
                            break;
                        case "assortment":
                        case "assortment.text":
                        case "assortmenttext":
                        case "assortment.text as assortmenttext":
                        case "group2_name":
                            col.HeaderText = CatalogueResource.ResultAssortmentColumnText;
                            break;
                        case "family":
                        case "family.text":
                        case "familytext":
                        case "family.text as familytext":
                        case "group1_name":
                            col.HeaderText = CatalogueResource.ResultFamilyColumnText;
                            break;
                        case "flux":
                        case "lampdata.flux":
                        case "lamp_flux":
                            col.HeaderText = @"Flux";
                            break;
                        case "lampname":
                        case "lampname.text":
                        case "lampnametext":
                        case "lampname.text as lampnametext":
                        case "lamp_name":
                            col.HeaderText = CatalogueResource.ResultLampNameColumnText;
                            break;
                        case "mountingtype":
                        case "mountingtype.text":
                        case "mountingtypetext":
                        case "mountingtype.text as mountingtext":
                        case "article_mountingtype":
                            col.HeaderText = CatalogueResource.ResultMountingColumnText;
                            break;
                        case "article_dcmountingtype":
                            col.HeaderText = CatalogueResource.ResultMountingColumnText;
                            break;
                        case "ls_application":
                            col.HeaderText = CatalogueResource.Application;
                            break;
                        case "article_ldc":
                            col.Visible = false;
                            break;
                        case "article_picture":
                            col.Visible = false;
                            break;
                        case "article_description":
                            col.HeaderText = CatalogueResource.ResultDescriptionColumnText;
                            break;
                        default:
                            col.HeaderText = col.Name;
                            break;
                    }
                }

                SetColumnsInResult();
                int labelFoundCounter = dgvResult.RowCount;

                if (_foundProductCounter == -1)
                    _foundProductCounter = dgvResult.Rows.Count;
                lblFound.Text = string.Format("{0} {1} {2} {3}", CatalogueResource.FoundText1.Trim(), labelFoundCounter, CatalogueResource.FoundText2.Trim(), _foundProductCounter);
                ShowAdditionalData(true);
                _allowListSelectedItemChanged++;

                // Looking up a column name the grid lacks returns null, and the sort is skipped
                // then.
                var sortedColumn = dgvResult.Columns[CatalogueResource.constSortedColumnName];
                if (sortedColumn != null) dgvResult.Sort(sortedColumn, ListSortDirection.Ascending);
            }
        }

        private void tabSearch_Click(object sender, EventArgs e)
        {
            TabChange(Tabs.Search);
        }

        private void tabDetail_Click(object sender, EventArgs e)
        {
            TabChange(Tabs.Detail);
        }

        private void tabUpdate_Click(object sender, EventArgs e)
        {
            TabChange(Tabs.Update);
        }

        private void tabManuf_Click(object sender, EventArgs e)
        {
            TabChange(Tabs.Manuf);
        }

        private void btnUseArticleInDx_Click(object sender, EventArgs e)
        {
            SendToDIALux();
        }

        private void btnAddArticleToUserDb_Click(object sender, EventArgs e)
        {
            SendToUserDB();
        }

        private void lblAddTODB_Click(object sender, EventArgs e)
        {
            SendToUserDB();
        }

        private void lblSendToDialux_Click(object sender, EventArgs e)
        {
            SendToDIALux();
        }

        private void btnExportLdt_Click(object sender, EventArgs e)
        {
            ExportSelectedLdcs();
        }

        /// <summary>
        /// Trims the process working set (both limits -1) before resetting the search boxes.
        /// </summary>
        private void ClearSearch()
        {
            SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
            m_SearchContainer.Reset();
        }

        [DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr procHandle, int min, int max);

        private void btnClearSearch_Click(object sender, EventArgs e)
        {
            ClearSearch();
        }

        private void pbLogo_Click(object sender, EventArgs e)
        {
            LoadManufPage();
        }

        /// <summary>
        /// Starts the updater from the Updater folder beside the executable, with arguments for a
        /// single database.
        /// </summary>
        private void StartDatabaseUpdate(string databasePath, string databaseUpdateIndexUri)
        {
            var catalogueUpdateIndex = _registryManager.GetCatalogueInfo().CatalogueUpdateInfo;
            var args = GetUpdaterParameters(databasePath, databaseUpdateIndexUri, catalogueUpdateIndex);
            var file = Path.Combine(Application.StartupPath, "Updater", "CatalogueUpdater.exe");
            Processing.StartProcess(file, ProcessWindowStyle.Normal, args, false);
        }

        /// <summary>
        /// Catalogue-only update: uses the first registered database's path together with the null
        /// database index URI constant. Any failure is logged, not shown to the user.
        /// </summary>
        private void StartCatalogueUpdate(string catalogueUpdateIndexUri)
        {
            try
            {
                var databaseInfo = _registryManager.GetCatalogueInfo().Databases.Select(GetDatabaseInfo).First();
                var args = GetUpdaterParameters(
                    databaseInfo.Path,
                    CatalogueResource.constNullDatabaseUpdateIndexUri,
                    catalogueUpdateIndexUri);
                var file = Path.Combine(
                    Application.StartupPath,
                    "Updater",
                    "CatalogueUpdater.exe");
                Processing.StartProcess(file, ProcessWindowStyle.Normal, args, false);
            }
            catch (Exception e)
            {
                CUtilities.WritePlugInErrorInformation(
                    "Catalogue.cs", "StartCatalogueUpdate",
                    e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Builds the updater's positional command line. Every value is wrapped in quotes and
        /// followed by a space, so the order and count of values define their meaning. The updates
        /// and log paths live under the common application data folder per manufacturer name, and
        /// one argument holds both LCIDs, database first and GUI second, separated by a space.
        /// </summary>
        private string GetUpdaterParameters(string databasePath, string databaseUpdateIndexUri, string catalogueUpdateIndexUri)
        {
            var updatesDir = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "DIALux PlugIns",
                _strManufName,
                "Updates");
            var errorLogDir = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "DIALux PlugIns",
                _strManufName,
                "Logs",
                "UpdateErrors.log");
            var args = new StringBuilder();
            args.AppendFormat("\"{0}\" ", Application.ExecutablePath);
            args.AppendFormat("\"{0} {1}\" ", _databaseLanguageId, _guiLanguageId);
            args.AppendFormat("\"{0}\" ", databasePath);
            args.AppendFormat("\"{0}\" ", updatesDir);
            args.AppendFormat("\"{0}\" ", catalogueUpdateIndexUri);
            args.AppendFormat("\"{0}\" ", databaseUpdateIndexUri);
            // An empty quoted argument keeps the positions of the values that follow it.
            args.Append("\"\" ");
            args.AppendFormat("\"{0}\" ", 3);
            args.AppendFormat("\"{0}\" ", 0);
            args.AppendFormat("\"{0}\" ", 1);
            args.AppendFormat("\"{0}\" ", 1);
            args.AppendFormat("\"{0}\" ", errorLogDir);
            args.AppendFormat("\"{0}\" ", 1);
            args.AppendFormat("\"{0}\" ", 4000);
            return args.ToString();
        }

        private void lblMail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CUtilities.StartApplication(_strManufMail, string.Empty, CUtilities.WindowStyle.Norm, false, true);
        }

        private void lblWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LoadManufPage();
        }

        /// <summary>
        /// Ctrl with a double-click exports the photometry of the selected rows when that button is
        /// enabled. A plain double-click on a data row sends the selected rows on, reading each id
        /// from the first cell, and stops at the first row that fails.
        /// </summary>
        private void dgvResult_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                if (!btnExportLdt.Enabled)
                    return;
                ExportSelectedLdcs();
            }
            else
            {
                if (!btnUseArticleInDx.Enabled)
                    return;
                DataGridView.HitTestInfo ht = dgvResult.HitTest(e.X, e.Y);
                if (ht.RowIndex >= 0)
                {
                    foreach (DataGridViewRow row in dgvResult.SelectedRows)
                    {
                        if (!_newDbAccess.SendSelectedArticleToDialux(Convert.ToInt32(row.Cells[0].Value), _databaseLanguageId))
                            break;
                    }
                }
            }
        }

        private void picExit_Click(object sender, EventArgs e)
        {
            CloseApplication();
        }

        private void lblExit_Click(object sender, EventArgs e)
        {
            CloseApplication();
        }


        /// <summary>
        /// Draws a 2 px border in the border color around the area being repainted. Width and
        /// height are cut by 1 so that the right and bottom edges fall inside the control;
        /// pbPicture and pbLDC share this handler.
        /// </summary>
        private void pbPicture_Paint(object sender, PaintEventArgs e)
        {
            if (((Control)sender).Visible)
            {
                var pen = new Pen(_colBorderColor, 2);
                Rectangle newRect = e.ClipRectangle;
                newRect.Width -= 1;
                newRect.Height -= 1;
                e.Graphics.DrawRectangle(pen, newRect);
                pen.Dispose();
            }
        }

        /// <summary>
        /// Chains the tabs from left to right: with tabSearch at Left 10, a width of 100 and a
        /// distance of 5, tabDetail starts at 115.
        /// </summary>
        private void SetTabPositions()
        {
            tabDetail.Left = tabSearch.Right + _tabDistance;
            tabUpdate.Left = tabDetail.Right + _tabDistance;
            tabManuf.Left = tabUpdate.Right + _tabDistance;
        }

        /// <summary>
        /// Custom tab painting. The label is sized to its image, all tabs are repositioned, the
        /// image is drawn at that size, and the resource title is drawn in the label's color where
        /// TextAlign and Padding place it, 1 px lower. For MiddleCenter, a 120 x 30 tab with an 80
        /// x 16 text puts the text at (20, 7) before the 1 px shift.
        /// </summary>
        private void tab_Paint(object sender, PaintEventArgs e)
        {
            var tab = (Label)sender;
            tab.Width = tab.Image.Width;
            tab.Height = tab.Image.Height;
            SetTabPositions();
            var rect = new Rectangle(0, 0, tab.Width, tab.Height);
            e.Graphics.DrawImage(tab.Image, rect);
            string strText = string.Empty;
            switch (tab.Name)
            {
                case "tabSearch":
                    strText = CatalogueResource.TabSearchTitle;
                    break;
                case "tabDetail":
                    strText = CatalogueResource.TabDetailsTitle;
                    break;
                case "tabUpdate":
                    strText = CatalogueResource.TabUpdateTitle;
                    break;
                case "tabManuf":
                    strText = CatalogueResource.TabManufTitle;
                    break;
            }
            Size size = TextRenderer.MeasureText(strText, tab.Font);
            int xPoint, yPoint;
            switch (tab.TextAlign)
            {
                case ContentAlignment.TopLeft:
                    xPoint = tab.Padding.Left;
                    yPoint = tab.Padding.Top;
                    break;
                case ContentAlignment.TopCenter:
                    xPoint = (rect.Width - size.Width) / 2;
                    yPoint = tab.Padding.Top;
                    break;
                case ContentAlignment.TopRight:
                    xPoint = rect.Width - size.Width - tab.Padding.Right;
                    yPoint = tab.Padding.Top;
                    break;
                case ContentAlignment.MiddleLeft:
                    xPoint = tab.Padding.Left;
                    yPoint = (rect.Height - size.Height) / 2;
                    break;
                case ContentAlignment.MiddleCenter:
                    xPoint = (rect.Width - size.Width) / 2;
                    yPoint = (rect.Height - size.Height) / 2;
                    break;
                case ContentAlignment.MiddleRight:
                    xPoint = rect.Width - size.Width - tab.Padding.Right;
                    yPoint = (rect.Height - size.Height) / 2;
                    break;
                case ContentAlignment.BottomLeft:
                    xPoint = tab.Padding.Left;
                    yPoint = rect.Height - size.Height - tab.Padding.Bottom;
                    break;
                case ContentAlignment.BottomCenter:
                    xPoint = (rect.Width - size.Width) / 2;
                    yPoint = rect.Height - size.Height - tab.Padding.Bottom;
                    break;
                case ContentAlignment.BottomRight:
                    xPoint = rect.Width - size.Width - tab.Padding.Right;
                    yPoint = rect.Height - size.Height - tab.Padding.Bottom;
                    break;
                // ContentAlignment names only the nine values above, so this is reached only with
                // a value cast from outside the enum.
                default:
                    throw new Exception(tab.TextAlign.ToString());
            }

            using (var brush = new SolidBrush(tab.ForeColor))
                e.Graphics.DrawString(strText, tab.Font, brush, xPoint, yPoint + 1);
        }

        private void lblExit_MouseEnter(object sender, EventArgs e)
        {
            EmphasizeText(sender as Label);
        }

        private void lblExit_MouseLeave(object sender, EventArgs e)
        {
            DeEmphasizeText(sender as Label);
        }

        /// <summary>
        /// Focusing the grid on mouse enter lets mouse wheel input reach it without a click.
        /// </summary>
        private void dgvResult_MouseEnter(object sender, EventArgs e)
        {
            var ctrl = sender as DataGridView;
            if (ctrl == null)
                return;
            ctrl.Focus();
        }

        private void dgvResult_Scroll(object sender, ScrollEventArgs e)
        {
        }

        /// <summary>
        /// Writes the rows to the console as tab-separated text, headed by the column names of the
        /// first row's table. The array must hold at least one row, since rows[0] is read for the
        /// header.
        /// </summary>
        public static void PrintTable(DataRow[] rows)
        {
            var line = new StringBuilder();
            for (int colIndex = 0; colIndex < rows[0].Table.Columns.Count; colIndex++)
            {
                line.Append((colIndex > 0 ? "\t" : string.Empty) + rows[0].Table.Columns[colIndex].ColumnName);
            }
            Console.WriteLine(line.ToString());
            foreach (DataRow dr in rows)
            {
                line = new StringBuilder();
                for (int colIndex = 0; colIndex < dr.ItemArray.Length; colIndex++)
                {
                    line.Append((colIndex > 0 ? "\t" : "") + dr.ItemArray[colIndex]);
                }
                Console.WriteLine(line.ToString());
            }
        }

        /// <summary>
        /// Refreshes the details when the user changes the selection; the guard skips this while
        /// FillList is rebinding.
        /// </summary>
        private void dgvResult_SelectionChanged(object sender, EventArgs e)
        {
            if (_allowListSelectedItemChanged == 0)
            {
                _allowListSelectedItemChanged--;
                ShowAdditionalData(false);
                _allowListSelectedItemChanged++;
            }
        }

        /// <summary>
        /// Scrolls so that the selected row stays in view after a sort reorders the rows.
        /// </summary>
        private void dgvResult_Sorted(object sender, EventArgs e)
        {
            if (dgvResult.RowCount > 0 && dgvResult.SelectedRows.Count > 0)
                dgvResult.FirstDisplayedScrollingRowIndex = dgvResult.SelectedRows[0].Index;
        }

        /// <summary>
        /// Repaints the two bordered pictures when the form moves.
        /// </summary>
        private void dlgFrontend_Move(object sender, EventArgs e)
        {
            pbPicture.Refresh();
            pbLDC.Refresh();
        }

        /// <summary>
        /// Asks for confirmation when more than 10 rows are selected. It reuses one folder dialog
        /// so its choices persist, starts in the last export folder or else the desktop, and
        /// exports the photometry of every selected row that has a parsable article id into the
        /// chosen folder.
        /// </summary>
        private void ExportSelectedLdcs()
        {
            if (dgvResult.SelectedRows.Count > 10)
            {
                var result = MessageBox.Show(CatalogueResource.WarningExportLdc,
                                             CatalogueResource.WarningTitleExportLdc,
                                             MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result != DialogResult.Yes)
                    return;
            }
            if (_photometricFolderBrowser == null)
            {
                _photometricFolderBrowser = new PhotometricFolderBrowser();
            }
            var expLdc = new PhotometryExporter(_databasePath);
            _photometricFolderBrowser.AllowFolderCreation = true;
            _photometricFolderBrowser.CancelText = CatalogueResource.Cancel;
            _photometricFolderBrowser.ExportFormatText = CatalogueResource.PhotometryExportLabelFormat;
            _photometricFolderBrowser.NoConvTex = CatalogueResource.PhotometryExportLabelOriginal;
            _photometricFolderBrowser.OKText = CatalogueResource.OK;
            _photometricFolderBrowser.TitleText = CatalogueResource.PhotometryExportTitle;
            // The desktop is used only while the dialog has no folder path yet; a previous export
            // folder then overrides it.
            if (string.IsNullOrEmpty(_photometricFolderBrowser.FolderPath))
            {
                if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)))
                {
                    _photometricFolderBrowser.InitialFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }
            }
            if (_ldtTempPath != string.Empty)
            {
                _photometricFolderBrowser.InitialFolder = _ldtTempPath;
            }
            if (_photometricFolderBrowser.ShowDialog() == DialogResult.OK)
            {
                _photometricFolderBrowser.InitialFolder = _photometricFolderBrowser.FolderPath;
                _ldtTempPath = _photometricFolderBrowser.FolderPath;
                Cursor = Cursors.WaitCursor;
                Refresh();
                var articleIds = new List<int>();
                foreach (DataGridViewRow row in dgvResult.SelectedRows)
                {
                    int intArticleId;
                    // Rows whose id cell does not parse are left out of the export.
                    if (int.TryParse(row.Cells[ArticleIdColumnName].Value.ToString(), out intArticleId))
                        articleIds.Add(intArticleId);
                }
                expLdc.ExportPhotometries(articleIds, 0, _photometricFolderBrowser.FolderPath, CatalogueResource.constManufName, _photometricFolderBrowser.PhotometryType, _photometricFolderBrowser.RotateBy90);
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Sends each selected row to the project: it loads the luminaire for the id in the first
        /// cell and passes it to ULDEngine. More than 10 rows need confirmation, and unlike
        /// SendToUserDB nothing ends the loop early.
        /// </summary>
        private void SendToDIALux()
        {
            DialogResult result = DialogResult.Yes;
            if (dgvResult.SelectedRows.Count > 10)
            {
                result = MessageBox.Show(CatalogueResource.AddToDXWarningMessage.Replace("\\n", "\n"), CatalogueResource.AddToDXWarningTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }

            if (result == DialogResult.Yes)
            {
                foreach (DataGridViewRow row in dgvResult.SelectedRows)
                {
                    ULDEngine.CreateULDAndSendToProject(_newDbAccess.Dba.GetLuminaireUsingFileCache(Convert.ToInt32(row.Cells[0].Value), _databaseLanguageId), false);
                }
            }
            Refresh();
        }

        /// <summary>
        /// Uses the same confirmation as SendToDIALux, but passes each row through
        /// SendSelectedArticleToDialux with false as the third argument, and stops at the first row
        /// that returns false.
        /// </summary>
        private void SendToUserDB()
        {
            DialogResult result = DialogResult.Yes;
            if (dgvResult.SelectedRows.Count > 10)
            {
                result = MessageBox.Show(CatalogueResource.AddToDXWarningMessage.Replace("\\n", "\n"), CatalogueResource.AddToDXWarningTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }

            if (result == DialogResult.Yes)
            {
                foreach (DataGridViewRow row in dgvResult.SelectedRows)
                {
                    if (!_newDbAccess.SendSelectedArticleToDialux(Convert.ToInt32(row.Cells[0].Value), _databaseLanguageId, false))
                    {
                        break;
                    }
                }
            }
            Refresh();
        }

        /// <summary>
        /// Acts only when underlining is enabled. The current font is stored under the control name
        /// before an underlined copy replaces it.
        /// </summary>
        private void clickLabel_MouseEnter(object sender, EventArgs e)
        {
            if (!_underlineClickLabels)
                return;
            var labelButton = sender as Control;
            if (labelButton == null)
                return;
            _originalControlFonts[labelButton.Name] = labelButton.Font;
            labelButton.Font = new Font(labelButton.Font, labelButton.Font.Style | FontStyle.Underline);
        }

        private void clickLabel_MouseLeave(object sender, EventArgs e)
        {
            if (!_underlineClickLabels)
                return;
            var labelButton = sender as Control;
            if (labelButton == null)
                return;
            if (_originalControlFonts.ContainsKey(labelButton.Name))
            {
                labelButton.Font = _originalControlFonts[labelButton.Name];
            }
        }

        /// <summary>
        /// Creates one PDF for at most 10 selected rows. After a confirmation above 10 rows it
        /// loads each article from the current database, writes to a fresh temp path recorded for
        /// deletion on close, and calls StandardPdf with translations and manufacturer fallbacks.
        /// Errors are shown and logged, and the finally block restores the cursor and closes the
        /// database connection on every path, including the early return for a null first article.
        /// </summary>
        private void CreatePdfDocument(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            DBA dba = _newDbAccess.Dba;
            if (dba == null || dgvResult == null || dgvResult.SelectedRows.Count == 0)
            {
                Cursor = Cursors.Default;
                return;
            }

            if (dgvResult.SelectedRows.Count > 10)
            {
                DialogResult r = MessageBox.Show(CatalogueResource.PdfExportToManyMessage, CatalogueResource.PdfExportToManyTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (r != DialogResult.Yes)
                {
                    Cursor = Cursors.Default;
                    return;
                }
            }

            DataGridViewSelectedRowCollection selectedRows = dgvResult.SelectedRows;
            try
            {
                dba.OpenDBConnection();
                var articles = new List<Article>();
                foreach (DataGridViewRow row in selectedRows)
                {
                    int artNodeId = Convert.ToInt32(row.Cells[ArticleIdColumnName].Value);
                    Article a = dba.GetLuminaireUsingFileCache(artNodeId);

                    if (articles.Count >= 10)
                        break;

                    articles.Add(a);
                }

                var fallback = GetPdfManuFallbackInfo();

                var firstArticle = articles.First();

                if (firstArticle == null)
                    return;

                // The path is recorded before the export, so even a partly written file is removed
                // when the form closes.
                string file = GetTmpPdfPath();
                if (_pdfFiles == null)
                    _pdfFiles = new List<string>();
                _pdfFiles.Add(file);

                // Start Export
                var exp = new StandardPdf(
                    CatalogueResource.PdfIgnoreLampRule, CatalogueResource.PdfIgnoreLampRuleLogic,
                    CatalogueResource.PdfIgnoreGroupName, CatalogueResource.PdfExludeGroupName,
                    CatalogueResource.PdfIgnoreLampDataRuleGroups, CatalogueResource.PdfIgnoreLampDataRuleExcludeGroups)
                {
                    Translation = GetPdfTranslations()
                };

                // The resource font is applied unless it is Simsun or the GUI LCID is 1055; in
                // those cases exp.Font is left unset.
                if (!CatalogueResource.PdfFont.Equals("Simsun") && _guiLanguageId != 1055)
                {
                    exp.Font = CatalogueResource.PdfFont;
                }
                exp.CreatePdf(articles, _guiLanguageId, dba, file, fallback);

            }
            catch (Exception exp)
            {
                MessageBox.Show(CatalogueResource.ExceptionCreatePDFFile, CatalogueResource.ExceptionTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                ILogger logger = new CUtilitiesLogger("PDF Log");
                string buildText = string.Format("Failed to create PDF file {0} {1} {2}", exp.Message, Environment.NewLine, exp.StackTrace);
                logger.Error(buildText);
            }
            finally
            {
                Cursor = Cursors.Default;
                dba.CloseDBConnection();
            }
        }

        /// <summary>
        /// Manufacturer data for the PDF to use where the database gives none. The version line is
        /// passed only while lblVersion is visible and shows non-blank text.
        /// </summary>
        private ManuInfoFallback GetPdfManuFallbackInfo()
        {
            var fallback = new ManuInfoFallback();
            fallback.Mail = CatalogueResource.constManufMail;
            fallback.Url = CatalogueResource.constManufWebsite;
            fallback.Logo = CatalogueResource.pdfLogo;
            fallback.Adress = CatalogueResource.PdfManuAdressFallback;
            fallback.Name = CatalogueResource.PdfManuNameFallback;
            fallback.Description = CatalogueResource.PdfManuDescriptionFallback;

            if (lblVersion.Visible && !string.IsNullOrWhiteSpace(lblVersion.Text))
            {
                fallback.DbVersion = lblVersion.Text;
            }

            return fallback;
        }

        private Translation GetPdfTranslations()
        {
            var t = new Translation();
            t.Dimension = CatalogueResource.Dimension;
            t.ErrorPdfIsOpen = CatalogueResource.ErrorPdfIsOpen;
            t.NoticeCreatedByDial = CatalogueResource.NoticeCreatedByDial;
            t.NoticeDescription = CatalogueResource.NoticeDescription;
            t.NoticeDesignSpecification = CatalogueResource.NoticeDesignSpecification;
            t.NoticeEquipment = CatalogueResource.NoticeEquipment;
            t.NoticeLdcPart = CatalogueResource.NoticeLdcPart;
            t.PdfEquipmentSingleHeadline = CatalogueResource.PdfEquipmentSingleHeadline;
            t.PdfEquipmentMultiHeadline = CatalogueResource.PdfEquipmentMultiHeadline;
            return t;
        }

        /// <summary>
        /// Runs at load and deletes every file in the temp PDF folder whose full path contains the
        /// manufacturer name and .pdf, ignoring any failure. The test runs on the full path, so a
        /// folder name containing the manufacturer name matches every file in it.
        /// </summary>
        private void DeleteOldPdfFiles()
        {
            string path = GetPathToPdfFolder();
            if (!Directory.Exists(path))
                return;

            string[] allPdfFiles = Directory.GetFiles(path);

            foreach (string pdfFile in allPdfFiles)
            {
                if (pdfFile.Contains(CatalogueResource.constManufName) && pdfFile.Contains(".pdf"))
                {
                    try
                    {
                        File.Delete(pdfFile);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Creates the folder under the user's temp path on first use, so callers always get an
        /// existing directory.
        /// </summary>
        private static string GetPathToPdfFolder()
        {
            var tempFolder = Path.GetTempPath();
            tempFolder = Path.Combine(tempFolder, CatalogueResource.constNamePdfOutputDirectory);
            if (!Directory.Exists(tempFolder))
                Directory.CreateDirectory(tempFolder);
            return tempFolder;
        }

        /// <summary>
        /// Finds the first free name by probing Name.pdf, then Name (2).pdf, Name (3).pdf and so
        /// on. After the first probe number goes from 0 to 2, so (1) is never produced.
        /// </summary>
        private string GetTmpPdfPath()
        {
            var tempFolder = GetPathToPdfFolder();
            string path;
            var number = 0;
            do
            {
                if (number > 0)
                {
                    path = CatalogueResource.constManufName + " (" + number + ")" + ".pdf";
                }
                else
                {
                    path = CatalogueResource.constManufName + ".pdf";
                }
                path = Path.Combine(tempFolder, path);
                if (number == 0)
                    number = 1;
                number++;
            } while (File.Exists(path));
            return path;
        }

        /// <summary>
        /// Called by the update detector. True places the update badge at the right end of
        /// tabUpdate, centered vertically, and shows the update-all link; false or null only hides
        /// the link. BeginInvoke queues the work on the UI thread without waiting. A tab at X 300
        /// that is 120 wide, with a 16 px badge, gives the badge X = 402.
        /// </summary>
        private void OnUpdateAvailable(bool? updateAvailable)
        {
            try
            {
                if (updateAvailable.HasValue && updateAvailable.Value == true)
                {
                    MethodInvoker methodInvoker = new MethodInvoker(() =>
                    {
                            Point point = new Point
                            {
                                X = tabUpdate.Location.X + tabUpdate.Width - pbNewUpdate.Width - 2,
                                Y = tabUpdate.Location.Y + ((tabUpdate.Height - pbNewUpdate.Height) / 2)
                            };
                            pbNewUpdate.Location = point;
                            pbNewUpdate.Visible = true;
                            lblUpdateAll.Visible = true;
                            UpdateToolTip.SetToolTip(pbNewUpdate, CatalogueResource.UpdateAvailable);
                    });
                    BeginInvoke(methodInvoker);
                }
                else
                {
                    MethodInvoker methodInvoker = new MethodInvoker(() =>
                    {
                        lblUpdateAll.Visible = false;
                    });
                    BeginInvoke(methodInvoker);
                }
            }
            catch (Exception e)
            {
                CUtilities.WritePlugInErrorInformation(e.Source, e.TargetSite.ToString(), "OnUpdateAvailable failed ", e.StackTrace);
            }
        }

        /// <summary>
        /// Turns a registry entry into a display item. The DBTimeStamp status is read as UTC ticks,
        /// and the name falls back from the GUI language to language 0 and then to the manufacturer
        /// name. A missing label gives the default item, and so does any exception while reading
        /// it, which is also logged.
        /// </summary>
        private DatabaseInfo GetDatabaseInfo(RegistryDatabaseInfo databaseInfo)
        {
            var databaseUpdateIndexUri = databaseInfo.DatabaseUpdateIndex;
            var dba = _dbas[databaseInfo.Label];
            // This read is outside the try, so a failure here reaches the caller instead of
            // producing the default item.
            var databaseTimestamp = Convert.ToInt64(dba.GetDatabaseStatus(@"DBTimeStamp"));
            try
            {
                var databaseLabel = dba.GetDatabaseLabel();
                if (databaseLabel == null)
                    return GetDefaultDatabaseInfo(databaseInfo);
                var databaseName = databaseLabel.GetDisplayName(_guiLanguageId);
                if (string.IsNullOrWhiteSpace(databaseName))
                    databaseName = databaseLabel.GetDisplayName(0);
                if (string.IsNullOrWhiteSpace(databaseName))
                    databaseName = CatalogueResource.constManufName;
                return new DatabaseInfo
                {
                    Path = dba.PathToDatabaseFile,
                    Name = databaseName,
                    Date = new DateTime(databaseTimestamp, DateTimeKind.Utc),
                    Label = databaseLabel.InternalName,
                    UpdateIndexUrl = databaseUpdateIndexUri
                };
            }
            catch (Exception e)
            {
                CUtilities.WritePlugInErrorInformation(
                    e.Source,
                    e.TargetSite.ToString(),
                    "Cannot load database label. Path: " + dba.PathToDatabaseFile + "\r\nMessage: " + e.Message,
                    e.StackTrace);
                return GetDefaultDatabaseInfo(databaseInfo);
            }
        }

        /// <summary>
        /// Fallback item whose Label is always default. Its name is the manufacturer name for the
        /// default entry and [Unknown (label)] for any other.
        /// </summary>
        private DatabaseInfo GetDefaultDatabaseInfo(RegistryDatabaseInfo databaseInfo)
        {
            var databaseUpdateIndexUri = databaseInfo.DatabaseUpdateIndex;
            var dba = _dbas[databaseInfo.Label];
            var databaseTimestamp = Convert.ToInt64(dba.GetDatabaseStatus(@"DBTimeStamp"));
            var databaseName = databaseInfo.Label.ToLower() == "default" ? CatalogueResource.constManufName : "[Unknown (" + databaseInfo.Label + ")]";
            return new DatabaseInfo
            {
                Label = "default",
                Path = dba.PathToDatabaseFile,
                Name = databaseName,
                Date = new DateTime(databaseTimestamp, DateTimeKind.Utc),
                UpdateIndexUrl = databaseUpdateIndexUri
            };
        }

        /// <summary>
        /// Swallows typed keys, so the region can only be changed by picking an item.
        /// </summary>
        private void cbSelectedRegion_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Swallows typed keys, so the database can only be changed by picking an item.
        /// </summary>
        private void cbDatabase_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Loads the chosen database. Any exception, including the version and search table
        /// failures thrown by LoadDatabase, is shown and logged.
        /// </summary>
        private void cbSelectedDatabase_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var selectedDatabase = cbSelectedDatabase.SelectedItem as DatabaseInfo;
                LoadDatabase(selectedDatabase.Path);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                CUtilities.WritePlugInErrorInformation("Catalogue.cs", "cbSelectedDatabase_SelectedIndexChanged", ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Index 0 is the neutral item and restores the full search table; any other index narrows
        /// the search table to the region's article ids. Both paths reset the found total and the
        /// search boxes.
        /// </summary>
        private void cbSelectedRegion_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbSelectedRegion.SelectedIndex != 0)
            {
                _filteredIds = GetProductIDsForRegion(cbSelectedRegion.Text);
                var filteredDataTable = GetDataTableForIDs(_filteredIds);
                m_SearchContainer.SearchTable = filteredDataTable;
                m_SearchContainer.FillSearchBoxes(true);
            }
            else
            {
                _filteredIds = null;
                m_SearchContainer.SearchTable = _newDbAccess.GetDataBaseSearchTable(_databaseLanguageId);
                m_SearchContainer.FillSearchBoxes(true);
            }
            _foundProductCounter = -1;
            m_SearchContainer.Reset();
        }

        /// <summary>
        /// Returns the ids of articles that have a Region row with Category Name and the given
        /// Value; an article listed twice appears twice.
        /// </summary>
        private List<int> GetProductIDsForRegion(string regionName)
        {
            var dbSearchTable = _newDbAccess.GetDataBaseSearchTable(_databaseLanguageId);
            var productIDs = dbSearchTable.Rows.Cast<DataRow>().Where(x => x["ProductPart"].ToString() == "Region" && x["Category"].ToString() == "Name" && x["Value"].ToString() == regionName).Select(x => Convert.ToInt32(x["ArticleNodeID"])).ToList();
            return productIDs;
        }

        /// <summary>
        /// Copies the search table rows of the given ids into a new table with the same seven
        /// columns, grouped in the order of the ids. The full table is scanned once per id.
        /// </summary>
        private DataTable GetDataTableForIDs(List<int> ids)
        {
            var dbSearchTable = _newDbAccess.GetDataBaseSearchTable(_databaseLanguageId);
            var newSearchtable = new DataTable();
            newSearchtable.Columns.Add(ArticleIdColumnName, typeof(int));
            newSearchtable.Columns.Add("ProductPart", typeof(string));
            newSearchtable.Columns.Add("Category", typeof(string));
            newSearchtable.Columns.Add("Value", typeof(string));
            newSearchtable.Columns.Add("NumericValue", typeof(string));
            newSearchtable.Columns.Add("Id", typeof(int));
            newSearchtable.Columns.Add("ParentId", typeof(int));
            foreach (int id in ids)
            {
                var rowsWithId = dbSearchTable.Rows.Cast<DataRow>().Where(x => Convert.ToInt32(x[ArticleIdColumnName]) == id).ToList();
                foreach (var row in rowsWithId)
                {
                    newSearchtable.Rows.Add(new object[]
                    {
                        row[ArticleIdColumnName], row["ProductPart"],
                        row["Category"], row["Value"],
                        row["NumericValue"], row["Id"],
                        row["ParentId"]
                    });
                }
            }
            return newSearchtable;
        }

        /// <summary>
        /// Local-only rows for the update grid, one per registered database, each marked as having
        /// no update.
        /// </summary>
        private List<object[]> GetDatabasesDataTableContent()
        {
            var databases = _registryManager.GetCatalogueInfo().Databases.Select(GetDatabaseInfo).Select(GetDatabaseDataRowInfo).ToList();
            return databases;
        }

        /// <summary>
        /// Online rows for the update grid, built by downloading each database's update index.
        /// </summary>
        private List<object[]> GetUpdatesDataTableContent()
        {
            var databases = _registryManager.GetCatalogueInfo().Databases.Select(GetDatabaseInfo).Select(GetUpdateInfoDataRowInfo).ToList();
            return databases;
        }

        /// <summary>
        /// Row layout matching the seven grid columns: name, local date, update flag, size,
        /// download text, database path and update index URL. The last two are null here, which
        /// leaves the row's download cell without effect.
        /// </summary>
        private object[] GetDatabaseDataRowInfo(DatabaseInfo databaseInfo)
        {
            return new object[] { databaseInfo.Name, databaseInfo.Date.ToLocalTime(), false, "-", "-", null, null };
        }

        /// <summary>
        /// Asks the downloaded index for updates relevant to this build and the database date. No
        /// relevant update, or any error, gives the local row; the size is the summed
        /// OriginFileSize divided by 1024 twice.
        /// </summary>
        private object[] GetUpdateInfoDataRowInfo(DatabaseInfo databaseInfo)
        {
            try
            {
                var updateInfo = GetUpdateIndexFromUri(databaseInfo.UpdateIndexUrl);
                var catalogueDatabaseUpdateInformation = updateInfo.RelevantUpdates(Application.ProductVersion, databaseInfo.Date.Ticks) as CatalogueDatabaseUpdateInformation;
                if (catalogueDatabaseUpdateInformation == null)
                    return GetDatabaseDataRowInfo(databaseInfo);
                var downloadSizeInMb = catalogueDatabaseUpdateInformation.UpdateFiles.Select(x => x.OriginFileSize).Sum() / 1024 / 1024;
                return new object[] { databaseInfo.Name, databaseInfo.Date.ToLocalTime(), true, downloadSizeInMb, CatalogueResource.Download, databaseInfo.Path, databaseInfo.UpdateIndexUrl };
            }
            catch (Exception)
            {
                return GetDatabaseDataRowInfo(databaseInfo);
            }
        }

        /// <summary>
        /// Downloads the bytes and deserializes them with DataStreamUtilities. Download failures
        /// surface as WebException, which FirstCheckForUpdates treats as an update error.
        /// </summary>
        private CatalogueUpdateReleaseInformation GetUpdateReleaseInformationFromUri(string uri)
        {
            WebClient client = new WebClient();

            byte[] serializedReleaseInformation = client.DownloadData(uri);
            var deserializedReleaseInformation = DataStreamUtilities.Deserialize(serializedReleaseInformation);

            return (CatalogueUpdateReleaseInformation)deserializedReleaseInformation;
        }

        /// <summary>
        /// Same download and deserialization for a database update index; GetUpdateInfoDataRowInfo
        /// turns any failure into a local row.
        /// </summary>
        private CatalogueDatabaseUpdateIndex GetUpdateIndexFromUri(string uri)
        {
            WebClient client = new WebClient();

            byte[] serializedUpdateIndex = client.DownloadData(uri);
            var deserializedUpdateIndex = DataStreamUtilities.Deserialize(serializedUpdateIndex);

            return (CatalogueDatabaseUpdateIndex)deserializedUpdateIndex;
        }

        /// <summary>
        /// Acts only on clicks in the download column of a data row, and only when that row carries
        /// a database path and an index URL.
        /// </summary>
        private void dgvUpdate_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 4 && e.RowIndex >= 0)
            {
                var databasePath = dgvUpdate.Rows[e.RowIndex].Cells[5].Value as string;
                var databaseUpdateIndexUri = dgvUpdate.Rows[e.RowIndex].Cells[6].Value as string;
                if (databaseUpdateIndexUri == null || databasePath == null)
                    return;
                StartDatabaseUpdate(databasePath, databaseUpdateIndexUri);
            }
        }

        private void lblCatalogueUpdateLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var catalogueUpdateIndexUri = _registryManager.GetCatalogueInfo().CatalogueUpdateInfo;
            StartCatalogueUpdate(catalogueUpdateIndexUri);
        }

        /// <summary>
        /// Moves to the UI thread when needed. An available catalogue update enables its link and
        /// greys out and disables the database grid; otherwise the link shows that no update exists
        /// and the grid is enabled.
        /// </summary>
        private void SetCatalogueUpdateAvailable(bool isAvailable)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<bool>(SetCatalogueUpdateAvailable), isAvailable);
                return;
            }

            if (isAvailable)
            {
                lblCatalogueUpdateLink.Text = CatalogueResource.CatalogueDownload;
                lblCatalogueUpdateLink.Enabled = true;
                dgvUpdate.ForeColor = Color.Silver;
                dgvUpdate.Enabled = false;
            }
            else
            {
                lblCatalogueUpdateLink.Text = CatalogueResource.NoUpdateAvailable;
                lblCatalogueUpdateLink.Enabled = false;
                dgvUpdate.ForeColor = DefaultForeColor;
                dgvUpdate.Enabled = true;
            }
        }

        /// <summary>
        /// Same pattern for database updates, except that an available update enables the grid and
        /// no update disables it.
        /// </summary>
        private void SetDatabaseUpdateAvailable(bool isAvailable)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<bool>(SetDatabaseUpdateAvailable), isAvailable);
                return;
            }

            if (isAvailable)
            {
                lblDatabaseUpdateLink.Text = CatalogueResource.CatalogueDownload;
                lblDatabaseUpdateLink.Enabled = true;
                dgvUpdate.ForeColor = Color.Silver;
                dgvUpdate.Enabled = true;
            }
            else
            {
                lblDatabaseUpdateLink.Text = CatalogueResource.NoUpdateAvailable;
                lblDatabaseUpdateLink.Enabled = false;
                dgvUpdate.ForeColor = DefaultForeColor;
                dgvUpdate.Enabled = false;
            }
        }

        /// <summary>
        /// Shows the catalogue error text, disables its link and enables the database grid again.
        /// </summary>
        private void SetCatalogueUpdateError()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(SetCatalogueUpdateError));
                return;
            }

            lblCatalogueUpdateLink.Text = CatalogueResource.CatalogueUpdateError;
            lblCatalogueUpdateLink.Enabled = false;
            dgvUpdate.ForeColor = DefaultForeColor;
            dgvUpdate.Enabled = true;
        }

        /// <summary>
        /// Writes an XML description of the catalogue and all its databases to the temp folder,
        /// runs the updater with it, and blocks this thread until the updater exits, then deletes
        /// the file. The startup arguments are rebuilt from all command-line arguments: the first
        /// stays bare and each later one is quoted, so A and B become A "B".
        /// </summary>
        private void lblUpdateAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var parameters = Environment.GetCommandLineArgs();
            var startUpParameter = parameters.Any() ? parameters.Aggregate((cur, nxt) => cur + string.Format(" \"{0}\"", nxt)) : string.Empty;

            var registeredCatalogueInfo = _registryManager.GetCatalogueInfo();
            var registeredDatabases = registeredCatalogueInfo.Databases;
            // Select is lazy, so GetDatabaseInfo runs when the builder enumerates the list. Each
            // update folder is an Update folder beside the database file, or under _databasePath
            // when no directory can be taken from the file path.
            var databaseUpdateInformation = registeredDatabases
                .Select(x =>
                {
                    var databaseInfo = GetDatabaseInfo(x);
                    return new DatabaseUpdateInformation
                    {
                        CatalogueDatabaseUpdateIndexUrl = databaseInfo.UpdateIndexUrl,
                        DatabasePath = _dbas[x.Label].PathToDatabaseFile,
                        UpdateLabel = databaseInfo.Name,
                        UpdateFolderPath = Path.Combine(Path.GetDirectoryName(_dbas[x.Label].PathToDatabaseFile) ?? _databasePath, "Update")
                    };
                });
            var updateInformation = new UpdateInformation
            {
                CatalogueExecutablePath = Assembly.GetExecutingAssembly().Location,
                CatalogueStartupArguments = startUpParameter,
                CatalogueUpdateInformationUrl = registeredCatalogueInfo.CatalogueUpdateInfo,
                DatabaseUpdateInformation = databaseUpdateInformation,
                ErrorLogPath = Path.Combine(Path.GetTempPath(), CatalogueResource.constManufName, "Update", "Error.log")
            };

            var builder = new UpdateXmlBuilder(updateInformation);
            var xmlFile = Path.Combine(Path.GetTempPath(), CatalogueResource.constManufName + "_UpdateInfo.xml");
            builder.Create(xmlFile);

            Process updateProcess = new Process();
            // The updater comes from the Updater folder beside this assembly and receives only the
            // XML path.
            updateProcess.StartInfo = new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Updater", "CatalogueUpdater.exe"), string.Format("-xml \"{0}\"", xmlFile));

            updateProcess.Start();
            // WaitForExit blocks the UI thread, so the window does not respond until the updater
            // ends.
            updateProcess.WaitForExit();
            File.Delete(xmlFile);
        }

        private void lblSelectedRegion_Click(object sender, EventArgs e)
        {

        }

        private void lblVersion_Click(object sender, EventArgs e)
        {

        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            CloseApplication();
        }

        private void panSearch_Paint(object sender, PaintEventArgs e)
        {

        }

        private void panUpdate_Paint(object sender, PaintEventArgs e)
        {

        }

        private void lblUpdateManufMail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CUtilities.StartApplication(_strManufMailPlugin, string.Empty, CUtilities.WindowStyle.Norm, false, true);
        }

        private void lblUpdateManufWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CUtilities.StartApplication(_strManufWebsitePlugin, string.Empty, CUtilities.WindowStyle.Norm, false, false);
        }

        private void lblSearchManufMail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CUtilities.StartApplication(_strManufMailPlugin, string.Empty, CUtilities.WindowStyle.Norm, false, true);
        }

        private void lblSearchManufWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CUtilities.StartApplication(_strManufWebsitePlugin, string.Empty, CUtilities.WindowStyle.Norm, false, false);
        }

        /// <summary>
        /// Always updates the first registered database, whichever one is selected.
        /// </summary>
        private void lblDatabaseUpdateLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var databasePath = _registryManager.GetCatalogueInfo().Databases.Select(GetDatabaseInfo).First().Path;
            var databaseUpdateIndexUri = _registryManager.GetCatalogueInfo().Databases[0].DatabaseUpdateIndex;
            StartDatabaseUpdate(databasePath, databaseUpdateIndexUri);
        }

        /// <summary>
        /// Disposes the designer container, which owns the two tooltips, and then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout that creates and wires all controls and applies the localized resources
        /// of the current UI culture. lbCreatePdf and btnPdfCreator both call CreatePdfDocument,
        /// lblExportPhotometry shares btnExportLdt_Click, and pbNewUpdate opens the update tab;
        /// dgvResult.SelectionChanged is wired in Catalogue_Load instead.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(Catalogue));
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            panSearch = new Panel();
            lblSearchManufWeb = new LinkLabel();
            lblSearchManufMail = new LinkLabel();
            lbCreatePdf = new Label();
            btnPdfCreator = new Button();
            lblExportPhotometry = new Label();
            btnUseArticleInDx = new Button();
            lblAddTODB = new Label();
            lblSendToDialux = new Label();
            btnExportLdt = new Button();
            pbLDC = new PictureBox();
            pbPicture = new PictureBox();
            lblFound = new Label();
            dgvResult = new DataGridView();
            m_SearchContainer = new SearchContainer();
            panRegionSelection = new Panel();
            lblSelectedDatabase = new Label();
            cbSelectedDatabase = new ComboBox();
            lblSelectedRegion = new Label();
            cbSelectedRegion = new ComboBox();
            searchBox1 = new SearchBox();
            searchBox2 = new SearchBox();
            searchBox3 = new SearchBox();
            searchBox4 = new SearchBox();
            searchBox5 = new SearchBox();
            progressBar1 = new ProgressBar();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            lblSearch = new Label();
            btnClearSearch = new Button();
            htmlDetailText = new ModelText.ModelEditControl.ScrollableControl();
            rtbDetail = new RichTextBox();
            lblVersion = new Label();
            pbLogo = new PictureBox();
            lblDetail = new Label();
            panUpdate = new Panel();
            lblUpdateManufWeb = new LinkLabel();
            lblUpdateManufMail = new LinkLabel();
            panel1 = new Panel();
            lblDatabaseUpdateLink = new LinkLabel();
            lblDatabaseUpdate = new Label();
            lblUpdateAll = new LinkLabel();
            lblCatalogueUpdateLink = new LinkLabel();
            lblCatalogueUpdate = new Label();
            dgvUpdate = new DataGridView();
            colDatabase = new DataGridViewTextBoxColumn();
            colDatabaseDate = new DataGridViewTextBoxColumn();
            colUpdateAvailable = new DataGridViewCheckBoxColumn();
            colDownloadSize = new DataGridViewTextBoxColumn();
            colDownload = new DataGridViewTextBoxColumn();
            DatabaseLabel = new DataGridViewTextBoxColumn();
            DownloadLink = new DataGridViewTextBoxColumn();
            panManuf = new Panel();
            rtbManufText = new RichTextBox();
            htmlManufText = new ModelText.ModelEditControl.ScrollableControl();
            pbManufPic = new PictureBox();
            lblWeb = new LinkLabel();
            lblMail = new LinkLabel();
            tabManuf = new Label();
            tabDetail = new Label();
            tabUpdate = new Label();
            ttToolTips = new ToolTip(components);
            lblExit = new LinkLabel();
            ldtFolderBrowser = new FolderBrowserDialog();
            pbNewUpdate = new PictureBox();
            UpdateToolTip = new ToolTip(components);
            tabSearch = new Label();
            panSearch.SuspendLayout();
            ((ISupportInitialize)pbLDC).BeginInit();
            ((ISupportInitialize)pbPicture).BeginInit();
            ((ISupportInitialize)dgvResult).BeginInit();
            m_SearchContainer.SuspendLayout();
            panRegionSelection.SuspendLayout();
            ((ISupportInitialize)pbLogo).BeginInit();
            panUpdate.SuspendLayout();
            panel1.SuspendLayout();
            ((ISupportInitialize)dgvUpdate).BeginInit();
            panManuf.SuspendLayout();
            ((ISupportInitialize)pbManufPic).BeginInit();
            ((ISupportInitialize)pbNewUpdate).BeginInit();
            SuspendLayout();
            // panSearch
            panSearch.BackColor = Color.Transparent;
            panSearch.BackgroundImage = CatalogueResource.PanelBack;
            resources.ApplyResources(panSearch, "panSearch");
            panSearch.Controls.Add(lblSearchManufWeb);
            panSearch.Controls.Add(lblSearchManufMail);
            panSearch.Controls.Add(lbCreatePdf);
            panSearch.Controls.Add(btnPdfCreator);
            panSearch.Controls.Add(lblExportPhotometry);
            panSearch.Controls.Add(btnUseArticleInDx);
            panSearch.Controls.Add(lblAddTODB);
            panSearch.Controls.Add(lblSendToDialux);
            panSearch.Controls.Add(btnExportLdt);
            panSearch.Controls.Add(pbLDC);
            panSearch.Controls.Add(pbPicture);
            panSearch.Controls.Add(lblFound);
            panSearch.Controls.Add(dgvResult);
            panSearch.Controls.Add(m_SearchContainer);
            panSearch.Controls.Add(htmlDetailText);
            panSearch.Controls.Add(rtbDetail);
            panSearch.Cursor = Cursors.Arrow;
            panSearch.ForeColor = SystemColors.ControlText;
            panSearch.Name = "panSearch";
            panSearch.Paint += panSearch_Paint;
            // lblSearchManufWeb
            lblSearchManufWeb.BackColor = Color.Transparent;
            lblSearchManufWeb.ForeColor = Color.White;
            resources.ApplyResources(lblSearchManufWeb, "lblSearchManufWeb");
            lblSearchManufWeb.Name = "lblSearchManufWeb";
            lblSearchManufWeb.LinkClicked += lblSearchManufWeb_LinkClicked;
            // lblSearchManufMail
            lblSearchManufMail.ForeColor = SystemColors.ControlText;
            resources.ApplyResources(lblSearchManufMail, "lblSearchManufMail");
            lblSearchManufMail.Name = "lblSearchManufMail";
            lblSearchManufMail.LinkClicked += lblSearchManufMail_LinkClicked;
            // lbCreatePdf
            resources.ApplyResources(lbCreatePdf, "lbCreatePdf");
            lbCreatePdf.Cursor = Cursors.Hand;
            lbCreatePdf.Name = "lbCreatePdf";
            lbCreatePdf.Click += CreatePdfDocument;
            lbCreatePdf.MouseEnter += clickLabel_MouseEnter;
            lbCreatePdf.MouseLeave += clickLabel_MouseLeave;
            // btnPdfCreator
            btnPdfCreator.BackColor = Color.Transparent;
            resources.ApplyResources(btnPdfCreator, "btnPdfCreator");
            btnPdfCreator.Cursor = Cursors.Hand;
            btnPdfCreator.ForeColor = Color.Black;
            btnPdfCreator.Image = CatalogueResource.DIAL_SPI_ExportPDF;
            btnPdfCreator.Name = "btnPdfCreator";
            btnPdfCreator.UseVisualStyleBackColor = false;
            btnPdfCreator.Click += CreatePdfDocument;
            // lblExportPhotometry
            resources.ApplyResources(lblExportPhotometry, "lblExportPhotometry");
            lblExportPhotometry.Cursor = Cursors.Hand;
            lblExportPhotometry.Name = "lblExportPhotometry";
            lblExportPhotometry.Click += btnExportLdt_Click;
            lblExportPhotometry.MouseEnter += clickLabel_MouseEnter;
            lblExportPhotometry.MouseLeave += clickLabel_MouseLeave;
            // btnUseArticleInDx
            btnUseArticleInDx.BackColor = Color.Transparent;
            resources.ApplyResources(btnUseArticleInDx, "btnUseArticleInDx");
            btnUseArticleInDx.Cursor = Cursors.Hand;
            btnUseArticleInDx.ForeColor = Color.Black;
            btnUseArticleInDx.Image = CatalogueResource.iconAddToProject;
            btnUseArticleInDx.Name = "btnUseArticleInDx";
            btnUseArticleInDx.UseVisualStyleBackColor = false;
            btnUseArticleInDx.Click += btnUseArticleInDx_Click;
            // lblAddTODB
            resources.ApplyResources(lblAddTODB, "lblAddTODB");
            lblAddTODB.Cursor = Cursors.Hand;
            lblAddTODB.Name = "lblAddTODB";
            lblAddTODB.Click += lblAddTODB_Click;
            lblAddTODB.MouseEnter += clickLabel_MouseEnter;
            lblAddTODB.MouseLeave += clickLabel_MouseLeave;
            // lblSendToDialux
            resources.ApplyResources(lblSendToDialux, "lblSendToDialux");
            lblSendToDialux.Cursor = Cursors.Hand;
            lblSendToDialux.Name = "lblSendToDialux";
            lblSendToDialux.Click += lblSendToDialux_Click;
            lblSendToDialux.MouseEnter += clickLabel_MouseEnter;
            lblSendToDialux.MouseLeave += clickLabel_MouseLeave;
            // btnExportLdt
            btnExportLdt.BackColor = Color.Transparent;
            resources.ApplyResources(btnExportLdt, "btnExportLdt");
            btnExportLdt.Cursor = Cursors.Hand;
            btnExportLdt.ForeColor = Color.Black;
            btnExportLdt.Image = CatalogueResource.iconExportLdt;
            btnExportLdt.Name = "btnExportLdt";
            btnExportLdt.UseVisualStyleBackColor = false;
            btnExportLdt.Click += btnExportLdt_Click;
            // pbLDC
            resources.ApplyResources(pbLDC, "pbLDC");
            pbLDC.Name = "pbLDC";
            pbLDC.TabStop = false;
            pbLDC.Paint += pbPicture_Paint;
            // pbPicture
            resources.ApplyResources(pbPicture, "pbPicture");
            pbPicture.Name = "pbPicture";
            pbPicture.TabStop = false;
            pbPicture.Paint += pbPicture_Paint;
            // lblFound
            resources.ApplyResources(lblFound, "lblFound");
            lblFound.ForeColor = Color.Black;
            lblFound.Name = "lblFound";
            // dgvResult
            dgvResult.AllowUserToAddRows = false;
            dgvResult.AllowUserToDeleteRows = false;
            dgvResult.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = Color.White;
            dataGridViewCellStyle1.ForeColor = Color.FromArgb(255, 128, 0);
            dataGridViewCellStyle1.SelectionBackColor = Color.Yellow;
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            dgvResult.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            dgvResult.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            dgvResult.BackgroundColor = Color.White;
            dgvResult.BorderStyle = BorderStyle.None;
            dgvResult.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            resources.ApplyResources(dgvResult, "dgvResult");
            dgvResult.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.White;
            dataGridViewCellStyle2.Font = new Font("Arial", 13F, FontStyle.Regular, GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = Color.Yellow;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dgvResult.DefaultCellStyle = dataGridViewCellStyle2;
            dgvResult.GridColor = SystemColors.ControlLight;
            dgvResult.Name = "dgvResult";
            dgvResult.ReadOnly = true;
            dgvResult.RowHeadersVisible = false;
            dgvResult.RowTemplate.Height = 18;
            dgvResult.RowTemplate.Resizable = DataGridViewTriState.True;
            dgvResult.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvResult.ShowCellErrors = false;
            dgvResult.ShowCellToolTips = false;
            dgvResult.ShowEditingIcon = false;
            dgvResult.ShowRowErrors = false;
            dgvResult.Scroll += dgvResult_Scroll;
            dgvResult.Sorted += dgvResult_Sorted;
            dgvResult.MouseDoubleClick += dgvResult_MouseDoubleClick;
            dgvResult.MouseEnter += dgvResult_MouseEnter;
            // m_SearchContainer
            m_SearchContainer.Controls.Add(panRegionSelection);
            m_SearchContainer.Controls.Add(searchBox1);
            m_SearchContainer.Controls.Add(searchBox2);
            m_SearchContainer.Controls.Add(searchBox3);
            m_SearchContainer.Controls.Add(searchBox4);
            m_SearchContainer.Controls.Add(searchBox5);
            m_SearchContainer.Controls.Add(progressBar1);
            m_SearchContainer.Controls.Add(label1);
            m_SearchContainer.Controls.Add(label2);
            m_SearchContainer.Controls.Add(label3);
            m_SearchContainer.Controls.Add(label4);
            m_SearchContainer.Controls.Add(label5);
            m_SearchContainer.Controls.Add(lblSearch);
            m_SearchContainer.Controls.Add(btnClearSearch);
            resources.ApplyResources(m_SearchContainer, "m_SearchContainer");
            m_SearchContainer.Name = "m_SearchContainer";
            m_SearchContainer.SearchTable = null;
            m_SearchContainer.SelectionChanged += m_SearchContainer_SelectionChanged;
            // panRegionSelection
            panRegionSelection.Controls.Add(lblSelectedDatabase);
            panRegionSelection.Controls.Add(cbSelectedDatabase);
            panRegionSelection.Controls.Add(lblSelectedRegion);
            panRegionSelection.Controls.Add(cbSelectedRegion);
            resources.ApplyResources(panRegionSelection, "panRegionSelection");
            panRegionSelection.Name = "panRegionSelection";
            // lblSelectedDatabase
            resources.ApplyResources(lblSelectedDatabase, "lblSelectedDatabase");
            lblSelectedDatabase.Name = "lblSelectedDatabase";
            // cbSelectedDatabase
            cbSelectedDatabase.BackColor = Color.White;
            cbSelectedDatabase.FormattingEnabled = true;
            resources.ApplyResources(cbSelectedDatabase, "cbSelectedDatabase");
            cbSelectedDatabase.Name = "cbSelectedDatabase";
            cbSelectedDatabase.SelectedIndexChanged += cbSelectedDatabase_SelectedIndexChanged;
            cbSelectedDatabase.KeyPress += cbDatabase_KeyPress;
            // lblSelectedRegion
            resources.ApplyResources(lblSelectedRegion, "lblSelectedRegion");
            lblSelectedRegion.Name = "lblSelectedRegion";
            lblSelectedRegion.Click += lblSelectedRegion_Click;
            // cbSelectedRegion
            cbSelectedRegion.BackColor = Color.White;
            cbSelectedRegion.FormattingEnabled = true;
            resources.ApplyResources(cbSelectedRegion, "cbSelectedRegion");
            cbSelectedRegion.Name = "cbSelectedRegion";
            cbSelectedRegion.SelectedIndexChanged += cbSelectedRegion_SelectedIndexChanged;
            cbSelectedRegion.KeyPress += cbSelectedRegion_KeyPress;
            // searchBox1
            searchBox1.Category = SearchCategories.Name;
            searchBox1.CategoryType = CategoryType.Text;
            searchBox1.FormattingEnabled = true;
            searchBox1.IsSelected = false;
            resources.ApplyResources(searchBox1, "searchBox1");
            searchBox1.Name = "searchBox1";
            searchBox1.ProductPart = ProductParts.Group2;
            // searchBox2
            searchBox2.Category = SearchCategories.MountingType;
            searchBox2.CategoryType = CategoryType.Text;
            searchBox2.FormattingEnabled = true;
            searchBox2.IsSelected = false;
            resources.ApplyResources(searchBox2, "searchBox2");
            searchBox2.Name = "searchBox2";
            searchBox2.ProductPart = ProductParts.Article;
            // searchBox3
            searchBox3.Category = SearchCategories.Flux;
            searchBox3.CategoryType = CategoryType.Text;
            searchBox3.FormattingEnabled = true;
            searchBox3.IsSelected = false;
            resources.ApplyResources(searchBox3, "searchBox3");
            searchBox3.Name = "searchBox3";
            searchBox3.ProductPart = ProductParts.Lamp;
            // searchBox4
            searchBox4.Category = SearchCategories.Name;
            searchBox4.CategoryType = CategoryType.Text;
            searchBox4.FormattingEnabled = true;
            searchBox4.IsSelected = false;
            resources.ApplyResources(searchBox4, "searchBox4");
            searchBox4.Name = "searchBox4";
            searchBox4.ProductPart = ProductParts.Group1;
            // searchBox5
            searchBox5.Category = SearchCategories.Number;
            searchBox5.CategoryType = CategoryType.Text;
            searchBox5.FormattingEnabled = true;
            searchBox5.IsSelected = false;
            resources.ApplyResources(searchBox5, "searchBox5");
            searchBox5.Name = "searchBox5";
            searchBox5.ProductPart = ProductParts.Article;
            // progressBar1
            resources.ApplyResources(progressBar1, "progressBar1");
            progressBar1.Name = "progressBar1";
            // label1
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // label2
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // label3
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // label4
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // label5
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // lblSearch
            resources.ApplyResources(lblSearch, "lblSearch");
            lblSearch.Name = "lblSearch";
            // btnClearSearch
            btnClearSearch.Cursor = Cursors.Hand;
            resources.ApplyResources(btnClearSearch, "btnClearSearch");
            btnClearSearch.Image = CatalogueResource.iconClearSearch;
            btnClearSearch.Name = "btnClearSearch";
            btnClearSearch.UseVisualStyleBackColor = true;
            btnClearSearch.Click += btnClearSearch_Click;
            // htmlDetailText
            resources.ApplyResources(htmlDetailText, "htmlDetailText");
            htmlDetailText.Name = "htmlDetailText";
            // rtbDetail
            rtbDetail.BackColor = Color.White;
            rtbDetail.BorderStyle = BorderStyle.None;
            rtbDetail.Cursor = Cursors.Default;
            rtbDetail.DetectUrls = false;
            rtbDetail.ForeColor = Color.Black;
            resources.ApplyResources(rtbDetail, "rtbDetail");
            rtbDetail.Name = "rtbDetail";
            rtbDetail.ReadOnly = true;
            // lblVersion
            lblVersion.BackColor = Color.Transparent;
            resources.ApplyResources(lblVersion, "lblVersion");
            lblVersion.ForeColor = Color.GreenYellow;
            lblVersion.Name = "lblVersion";
            lblVersion.UseCompatibleTextRendering = true;
            lblVersion.Click += lblVersion_Click;
            // pbLogo
            pbLogo.BackColor = Color.Transparent;
            resources.ApplyResources(pbLogo, "pbLogo");
            pbLogo.Cursor = Cursors.Hand;
            pbLogo.Image = CatalogueResource.DialLogo;
            pbLogo.Name = "pbLogo";
            pbLogo.TabStop = false;
            pbLogo.Click += pbLogo_Click;
            // lblDetail
            lblDetail.BackColor = Color.Transparent;
            resources.ApplyResources(lblDetail, "lblDetail");
            lblDetail.Name = "lblDetail";
            // panUpdate
            panUpdate.BackColor = Color.Transparent;
            resources.ApplyResources(panUpdate, "panUpdate");
            panUpdate.Controls.Add(lblUpdateManufWeb);
            panUpdate.Controls.Add(lblUpdateManufMail);
            panUpdate.Controls.Add(panel1);
            panUpdate.Controls.Add(dgvUpdate);
            panUpdate.Cursor = Cursors.Arrow;
            panUpdate.Name = "panUpdate";
            panUpdate.Paint += panUpdate_Paint;
            // lblUpdateManufWeb
            lblUpdateManufWeb.BackColor = Color.Transparent;
            lblUpdateManufWeb.ForeColor = Color.White;
            resources.ApplyResources(lblUpdateManufWeb, "lblUpdateManufWeb");
            lblUpdateManufWeb.Name = "lblUpdateManufWeb";
            lblUpdateManufWeb.LinkClicked += lblUpdateManufWeb_LinkClicked;
            // lblUpdateManufMail
            lblUpdateManufMail.ForeColor = SystemColors.ControlText;
            resources.ApplyResources(lblUpdateManufMail, "lblUpdateManufMail");
            lblUpdateManufMail.Name = "lblUpdateManufMail";
            lblUpdateManufMail.LinkClicked += lblUpdateManufMail_LinkClicked;
            // panel1
            resources.ApplyResources(panel1, "panel1");
            panel1.Controls.Add(lblDatabaseUpdateLink);
            panel1.Controls.Add(lblDatabaseUpdate);
            panel1.Controls.Add(lblUpdateAll);
            panel1.Controls.Add(lblCatalogueUpdateLink);
            panel1.Controls.Add(lblCatalogueUpdate);
            panel1.Name = "panel1";
            // lblDatabaseUpdateLink
            resources.ApplyResources(lblDatabaseUpdateLink, "lblDatabaseUpdateLink");
            lblDatabaseUpdateLink.Name = "lblDatabaseUpdateLink";
            lblDatabaseUpdateLink.TabStop = true;
            lblDatabaseUpdateLink.LinkClicked += lblDatabaseUpdateLink_LinkClicked;
            // lblDatabaseUpdate
            resources.ApplyResources(lblDatabaseUpdate, "lblDatabaseUpdate");
            lblDatabaseUpdate.Name = "lblDatabaseUpdate";
            // lblUpdateAll
            resources.ApplyResources(lblUpdateAll, "lblUpdateAll");
            lblUpdateAll.Name = "lblUpdateAll";
            lblUpdateAll.TabStop = true;
            lblUpdateAll.LinkClicked += lblUpdateAll_LinkClicked;
            // lblCatalogueUpdateLink
            resources.ApplyResources(lblCatalogueUpdateLink, "lblCatalogueUpdateLink");
            lblCatalogueUpdateLink.Name = "lblCatalogueUpdateLink";
            lblCatalogueUpdateLink.TabStop = true;
            lblCatalogueUpdateLink.LinkClicked += lblCatalogueUpdateLink_LinkClicked;
            // lblCatalogueUpdate
            resources.ApplyResources(lblCatalogueUpdate, "lblCatalogueUpdate");
            lblCatalogueUpdate.Name = "lblCatalogueUpdate";
            // dgvUpdate
            dgvUpdate.AllowUserToAddRows = false;
            dgvUpdate.AllowUserToDeleteRows = false;
            dgvUpdate.AllowUserToResizeColumns = false;
            dgvUpdate.AllowUserToResizeRows = false;
            resources.ApplyResources(dgvUpdate, "dgvUpdate");
            dgvUpdate.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvUpdate.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            dgvUpdate.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvUpdate.Columns.AddRange(new DataGridViewColumn[] { colDatabase, colDatabaseDate, colUpdateAvailable, colDownloadSize, colDownload, DatabaseLabel, DownloadLink });
            dgvUpdate.MultiSelect = false;
            dgvUpdate.Name = "dgvUpdate";
            dgvUpdate.ReadOnly = true;
            dgvUpdate.RowHeadersVisible = false;
            dgvUpdate.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvUpdate.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvUpdate.CellContentClick += dgvUpdate_CellContentClick;
            // colDatabase
            resources.ApplyResources(colDatabase, "colDatabase");
            colDatabase.Name = "colDatabase";
            colDatabase.ReadOnly = true;
            // colDatabaseDate
            resources.ApplyResources(colDatabaseDate, "colDatabaseDate");
            colDatabaseDate.Name = "colDatabaseDate";
            colDatabaseDate.ReadOnly = true;
            // colUpdateAvailable
            resources.ApplyResources(colUpdateAvailable, "colUpdateAvailable");
            colUpdateAvailable.Name = "colUpdateAvailable";
            colUpdateAvailable.ReadOnly = true;
            colUpdateAvailable.Resizable = DataGridViewTriState.True;
            colUpdateAvailable.SortMode = DataGridViewColumnSortMode.Automatic;
            // colDownloadSize
            resources.ApplyResources(colDownloadSize, "colDownloadSize");
            colDownloadSize.Name = "colDownloadSize";
            colDownloadSize.ReadOnly = true;
            // colDownload
            resources.ApplyResources(colDownload, "colDownload");
            colDownload.Name = "colDownload";
            colDownload.ReadOnly = true;
            colDownload.Resizable = DataGridViewTriState.True;
            colDownload.SortMode = DataGridViewColumnSortMode.NotSortable;
            // DatabaseLabel
            resources.ApplyResources(DatabaseLabel, "DatabaseLabel");
            DatabaseLabel.Name = "DatabaseLabel";
            DatabaseLabel.ReadOnly = true;
            // DownloadLink
            resources.ApplyResources(DownloadLink, "DownloadLink");
            DownloadLink.Name = "DownloadLink";
            DownloadLink.ReadOnly = true;
            // panManuf
            panManuf.BackColor = Color.Transparent;
            resources.ApplyResources(panManuf, "panManuf");
            panManuf.Controls.Add(rtbManufText);
            panManuf.Controls.Add(htmlManufText);
            panManuf.Controls.Add(pbManufPic);
            panManuf.Controls.Add(lblWeb);
            panManuf.Controls.Add(lblMail);
            panManuf.Cursor = Cursors.Arrow;
            panManuf.Name = "panManuf";
            // rtbManufText
            rtbManufText.BackColor = Color.White;
            rtbManufText.BorderStyle = BorderStyle.None;
            rtbManufText.Cursor = Cursors.Arrow;
            resources.ApplyResources(rtbManufText, "rtbManufText");
            rtbManufText.ForeColor = Color.Black;
            rtbManufText.Name = "rtbManufText";
            rtbManufText.ReadOnly = true;
            // htmlManufText
            resources.ApplyResources(htmlManufText, "htmlManufText");
            htmlManufText.Name = "htmlManufText";
            // pbManufPic
            resources.ApplyResources(pbManufPic, "pbManufPic");
            pbManufPic.Name = "pbManufPic";
            pbManufPic.TabStop = false;
            // lblWeb
            resources.ApplyResources(lblWeb, "lblWeb");
            lblWeb.BackColor = Color.Transparent;
            lblWeb.DisabledLinkColor = Color.Red;
            lblWeb.ForeColor = Color.White;
            lblWeb.Name = "lblWeb";
            lblWeb.LinkClicked += lblWeb_LinkClicked;
            // lblMail
            resources.ApplyResources(lblMail, "lblMail");
            lblMail.BackColor = Color.Transparent;
            lblMail.ForeColor = Color.White;
            lblMail.Name = "lblMail";
            lblMail.TabStop = true;
            lblMail.LinkClicked += lblMail_LinkClicked;
            // tabManuf
            tabManuf.BackColor = Color.Transparent;
            tabManuf.Cursor = Cursors.Hand;
            resources.ApplyResources(tabManuf, "tabManuf");
            tabManuf.ForeColor = Color.GreenYellow;
            tabManuf.Name = "tabManuf";
            tabManuf.Click += tabManuf_Click;
            tabManuf.Paint += tab_Paint;
            // tabDetail
            tabDetail.BackColor = Color.Transparent;
            tabDetail.Cursor = Cursors.Hand;
            resources.ApplyResources(tabDetail, "tabDetail");
            tabDetail.ForeColor = Color.GreenYellow;
            tabDetail.Name = "tabDetail";
            tabDetail.Click += tabDetail_Click;
            tabDetail.Paint += tab_Paint;
            // tabUpdate
            tabUpdate.BackColor = Color.Transparent;
            tabUpdate.Cursor = Cursors.Hand;
            resources.ApplyResources(tabUpdate, "tabUpdate");
            tabUpdate.ForeColor = Color.GreenYellow;
            tabUpdate.Name = "tabUpdate";
            tabUpdate.Click += tabUpdate_Click;
            tabUpdate.Paint += tab_Paint;
            // ttToolTips
            ttToolTips.ShowAlways = true;
            // lblExit
            lblExit.ActiveLinkColor = Color.Silver;
            resources.ApplyResources(lblExit, "lblExit");
            lblExit.BackColor = Color.Transparent;
            lblExit.DisabledLinkColor = Color.FromArgb(119, 93, 63);
            lblExit.ForeColor = Color.FromArgb(119, 93, 63);
            lblExit.LinkColor = Color.FromArgb(119, 93, 63);
            lblExit.Name = "lblExit";
            lblExit.TabStop = true;
            lblExit.VisitedLinkColor = Color.FromArgb(119, 93, 63);
            lblExit.Click += lblExit_Click;
            lblExit.MouseEnter += lblExit_MouseEnter;
            lblExit.MouseLeave += lblExit_MouseLeave;
            // pbNewUpdate
            pbNewUpdate.BackColor = Color.Transparent;
            pbNewUpdate.Cursor = Cursors.Hand;
            pbNewUpdate.Image = CatalogueResource.DIAL_SPI_BadgeUpdate;
            resources.ApplyResources(pbNewUpdate, "pbNewUpdate");
            pbNewUpdate.Name = "pbNewUpdate";
            pbNewUpdate.TabStop = false;
            pbNewUpdate.Click += tabUpdate_Click;
            // tabSearch
            tabSearch.BackColor = Color.Transparent;
            tabSearch.Cursor = Cursors.Hand;
            resources.ApplyResources(tabSearch, "tabSearch");
            tabSearch.ForeColor = Color.GreenYellow;
            tabSearch.Name = "tabSearch";
            tabSearch.Click += tabSearch_Click;
            tabSearch.Paint += tab_Paint;
            // Catalogue
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            BackgroundImage = CatalogueResource.background;
            resources.ApplyResources(this, "$this");
            Controls.Add(pbNewUpdate);
            Controls.Add(pbLogo);
            Controls.Add(lblExit);
            Controls.Add(lblVersion);
            Controls.Add(tabSearch);
            Controls.Add(tabManuf);
            Controls.Add(tabDetail);
            Controls.Add(tabUpdate);
            Controls.Add(panUpdate);
            Controls.Add(panManuf);
            Controls.Add(panSearch);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "Catalogue";
            SizeGripStyle = SizeGripStyle.Hide;
            FormClosing += dlgFrontend_FormClosing;
            Load += Catalogue_Load;
            Move += dlgFrontend_Move;
            panSearch.ResumeLayout(false);
            panSearch.PerformLayout();
            ((ISupportInitialize)pbLDC).EndInit();
            ((ISupportInitialize)pbPicture).EndInit();
            ((ISupportInitialize)dgvResult).EndInit();
            m_SearchContainer.ResumeLayout(false);
            m_SearchContainer.PerformLayout();
            panRegionSelection.ResumeLayout(false);
            ((ISupportInitialize)pbLogo).EndInit();
            panUpdate.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((ISupportInitialize)dgvUpdate).EndInit();
            panManuf.ResumeLayout(false);
            panManuf.PerformLayout();
            ((ISupportInitialize)pbManufPic).EndInit();
            ((ISupportInitialize)pbNewUpdate).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private IContainer components;
        private Panel panSearch;
        private PictureBox pbLogo;
        private Label lblVersion;
        private Label lblDetail;
        private Panel panUpdate;
        private Panel panManuf;
        private Button btnUseArticleInDx;
        private RichTextBox rtbManufText;
        private PictureBox pbManufPic;
        private Label lblFound;
        /// <summary>
        /// The four tab labels are painted by tab_Paint, and clicking one calls TabChange.
        /// </summary>
        private Label tabManuf;
        private Label tabDetail;
        private Label tabUpdate;
        private PictureBox pbPicture;
        private LinkLabel lblWeb;
        private LinkLabel lblMail;
        private ToolTip ttToolTips;
        private PictureBox pbLDC;
        private LinkLabel lblExit;
        private DataGridView dgvResult;
        /// <summary>
        /// Holds the search boxes and labels. LoadDatabase and the region handler set its
        /// SearchTable, and its SelectionChanged event drives FillList.
        /// </summary>
        private SearchContainer m_SearchContainer;
        private Button btnClearSearch;
        private Label lblSearch;
        private Label label5;
        private Label label4;
        private Label label3;
        private Label label2;
        private Label label1;
        private ProgressBar progressBar1;
        private SearchBox searchBox1;
        private SearchBox searchBox2;
        private SearchBox searchBox3;
        private SearchBox searchBox4;
        private SearchBox searchBox5;
        private Button btnExportLdt;
        private FolderBrowserDialog ldtFolderBrowser;
        private Label lblSendToDialux;
        private Label lblAddTODB;
        private Label lblExportPhotometry;
        private ModelText.ModelEditControl.ScrollableControl htmlManufText;
        private Button btnPdfCreator;
        private Label lbCreatePdf;
        /// <summary>
        /// HTML detail view in the same place as rtbDetail; the ShowAdditionalData methods show one
        /// of the two and hide the other.
        /// </summary>
        private ModelText.ModelEditControl.ScrollableControl htmlDetailText;
        /// <summary>
        /// Update badge that OnUpdateAvailable places on top of tabUpdate.
        /// </summary>
        private PictureBox pbNewUpdate;
        private ToolTip UpdateToolTip;
        private Panel panRegionSelection;
        private Label lblSelectedRegion;
        private ComboBox cbSelectedRegion;
        private Label lblSelectedDatabase;
        private ComboBox cbSelectedDatabase;
        /// <summary>
        /// Update grid with seven columns. Cells 5 and 6 carry the database path and index URL that
        /// dgvUpdate_CellContentClick needs.
        /// </summary>
        private DataGridView dgvUpdate;
        private Panel panel1;
        private LinkLabel lblCatalogueUpdateLink;
        private Label lblCatalogueUpdate;
        private DataGridViewTextBoxColumn colDatabase;
        private DataGridViewTextBoxColumn colDatabaseDate;
        private DataGridViewCheckBoxColumn colUpdateAvailable;
        private DataGridViewTextBoxColumn colDownloadSize;
        private DataGridViewTextBoxColumn colDownload;
        private DataGridViewTextBoxColumn DatabaseLabel;
        private DataGridViewTextBoxColumn DownloadLink;
        private LinkLabel lblUpdateAll;
        private Label tabSearch;
        private RichTextBox rtbDetail;
        private LinkLabel lblSearchManufMail;
        private LinkLabel lblSearchManufWeb;
        private LinkLabel lblUpdateManufMail;
        private LinkLabel lblUpdateManufWeb;
        private LinkLabel lblDatabaseUpdateLink;
        private Label lblDatabaseUpdate;
    }
}

/*
 * Holds the settings for the spectrum curve, peak composition and multi-pane spectrum display
 * screens as typed wrappers over PropsBase. Each class declares a nested Item enum whose members
 * carry a PropItem or PropList attribute naming a value type. It hands that enum and the string
 * "1.00" to the base constructor and exposes one property per member that reads and writes through
 * the base indexer, keyed by that member. The classes nest: PeakCompProp holds a
 * PKSpectrumDispProp and lists of SpectrumInfoProp and PeakInfoProp. STMultiDisplaySettingProp
 * holds a left and a right MultiDisplaySettingsProp, and each of those holds its own lists and
 * setting objects.
 */
using System;
using System.Drawing;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Props;

namespace Calvetix.XB.Epma.Data.STProps
{
    #region Spectrum Curve Info
    /// <summary>
    /// SpectrumCurveInfoPropのプロパティ定義
    /// </summary>
    [PropsClass]
    public class SpectrumCurveInfoProp : PropsBase
    {
        //---------------------------------------------------------------------
        /// <summary>
        /// SpectrumCurveInfoPropが持つプロパティのタイプ
        /// 型を合わせることでIntelliSenceによる入力補完とタイプ検査が働くため、プロパティは必ず定義すること
        /// プロパティに定義されていないアイテムを設定した場合は実行時例外が発生する
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>
            /// Preference:Peak位置Curve表示　表示有無
            /// </summary>
            [PropItem(typeof(bool))]
            CurveOpen,

            /// <summary>
            /// Preference:Peak位置Curve表示　表示ファイルPath
            /// </summary>
            [PropItem(typeof(string))]
            CurvePath,

            /// <summary>
            /// Preference:Peak位置Curve表示　表示ファイル描画色
            /// </summary>
            [PropItem(typeof(Color))]
            CurveColor,
        }
        //---------------------------------------------------------------------
        public SpectrumCurveInfoProp()
            : base(typeof(Item), "1.00")
        {
        }
        #region プロパティ
        /// <summary>
        /// Preference:Peak位置Curve表示　表示有無
        /// </summary>
        public bool CurveOpen
        {
            // Reads through the base indexer with the Item.CurveOpen key and casts the result to
            // bool, which matches the PropItem(typeof(bool)) attribute on that member; the
            // attribute type and this cast have to be kept the same.
            get { return (bool)this[Item.CurveOpen]; }
            // Stores the value under the same Item.CurveOpen key, so a later get returns it; this
            // setter adds no validation of its own.
            set { this[Item.CurveOpen] = value; }
        }

        /// <summary>
        /// Preference:Peak位置Curve表示　表示ファイルPath
        /// </summary>
        public string CurvePath
        {
            // CurvePath is declared as string, so the getter casts to string; a reference-type
            // cast lets a null stored value through as null rather than failing.
            get { return (string)this[Item.CurvePath]; }
            // No check is made that the path exists or is non-empty; whatever string is given,
            // including null, is handed to the base indexer.
            set { this[Item.CurvePath] = value; }
        }

        /// <summary>
        /// Preference:Peak位置Curve表示　表示ファイル描画色
        /// </summary>
        public Color CurveColor
        {
            // Color is a struct, so this cast needs a stored Color value; unlike CurvePath, this
            // property can never return null.
            get { return (Color)this[Item.CurveColor]; }
            set { this[Item.CurveColor] = value; }
        }
        #endregion
        //---------------------------------------------------------------------
    }
    #endregion

    #region Peak Composition
    /// <summary>
    /// Peak Composition
    /// </summary>
    [PropsClass]
    public class PeakCompProp : PropsBase
    {
        //---------------------------------------------------------------------
        /// <summary>
        /// FormPeakCompが持つプロパティのタイプ
        /// 型を合わせることでIntelliSenceによる入力補完とタイプ検査が働くため、プロパティは必ず定義すること
        /// プロパティに定義されていないアイテムを設定した場合は実行時例外が発生する
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>
            /// Graph表示設定
            /// </summary>
            [PropItem(typeof(PKSpectrumDispProp))]
            PkSpectrumDisp,

            /// <summary>
            /// スペクトル情報List
            /// </summary>
            [PropList(typeof(SpectrumInfoProp))]
            SpectrumInfo,

            /// <summary>
            /// 縦位置調整
            /// </summary>
            [PropItem(typeof(bool))]
            PkVertical,

            /// <summary>
            /// X線の選択
            /// </summary>
            [PropItem(typeof(bool))]
            PkXray,

            /// <summary>
            /// Peak位置／マルチプル波高度選択
            /// </summary>
            [PropItem(typeof(bool))]
            PkMulti,

            /// <summary>
            /// Peak Composition　表示クリック済フラグ
            /// </summary>
            [PropItem(typeof(bool))]
            PkCompClicked,

            /// <summary>
            /// Peak ファイル保存パス
            /// </summary>
            [PropItem(typeof(string))]
            SavePath,

            /// <summary>
            /// Peak Coeffs Modify クリック済フラグ
            /// </summary>
            [PropItem(typeof(bool))]
            CoeffsModifyClicked,

            /// <summary>
            /// ピーク位置情報List
            /// </summary>
            [PropList(typeof(PeakInfoProp))]
            PkPeakInfo,
        }
        //---------------------------------------------------------------------
        public PeakCompProp()
            : base(typeof(Item), "1.00")
        {
        }
        #region プロパティ
        /// <summary>
        /// Graph表示設定
        /// </summary>
        public PKSpectrumDispProp PkSpectrumDisp
        {
            // Returns the graph-range settings object nested in this one; PKSpectrumDispProp is
            // itself a PropsBase with its own Item keys, so its values are reached through a
            // second indexer lookup.
            get { return (PKSpectrumDispProp)this[Item.PkSpectrumDisp]; }
            // Replaces the whole nested display-settings object at once under the PkSpectrumDisp
            // key, instead of setting its fields one by one.
            set { this[Item.PkSpectrumDisp] = value; }
        }

        /// <summary>
        /// スペクトル情報List
        /// </summary>
        public PropsList<SpectrumInfoProp> SpectrumInfo
        {
            // Only a getter is declared, so the spectrum list cannot be swapped out through this
            // property; callers work with the list it returns. The PropList attribute on the Item
            // member, not PropItem, marks this key as list-valued.
            get { return (PropsList<SpectrumInfoProp>)this[Item.SpectrumInfo]; }
        }

        /// <summary>
        /// 縦位置調整
        /// </summary>
        public bool PkVertical
        {
            // Flag for vertical position adjustment, stored and read as bool under its own key,
            // independent of PkXray and PkMulti.
            get { return (bool)this[Item.PkVertical]; }
            set { this[Item.PkVertical] = value; }
        }

        /// <summary>
        /// X線の選択
        /// </summary>
        public bool PkXray
        {
            // PkXray, PkVertical and PkMulti are separate bool keys; nothing in this class makes
            // them exclusive of one another, so any combination can be stored.
            get { return (bool)this[Item.PkXray]; }
            set { this[Item.PkXray] = value; }
        }

        /// <summary>
        /// Peak位置／マルチプル波高度選択
        /// </summary>
        public bool PkMulti
        {
            // The multiple pulse-height choice is kept as a single bool, so this choice has
            // exactly two states.
            get { return (bool)this[Item.PkMulti]; }
            set { this[Item.PkMulti] = value; }
        }

        /// <summary>
        /// Peak Composition　表示クリック済フラグ
        /// </summary>
        public bool PkCompClicked
        {
            // Clicked flag for the Peak Composition display; it stays as set until something
            // writes it again, since the constructor leaves it alone and no member here resets it.
            get { return (bool)this[Item.PkCompClicked]; }
            set { this[Item.PkCompClicked] = value; }
        }

        /// <summary>
        /// Peak ファイル保存パス
        /// </summary>
        public string SavePath
        {
            // Save path for peak files as a plain string; like CurvePath, a null stored value
            // reads back as null through the reference cast.
            get { return (string)this[Item.SavePath]; }
            set { this[Item.SavePath] = value; }
        }

        /// <summary>
        /// Peak Coeffs Modify クリック済フラグ
        /// </summary>
        public bool CoeffsModifyClicked
        {
            // CoeffsModifyClicked has its own key, separate from PkCompClicked, so setting one
            // leaves the other unchanged.
            get { return (bool)this[Item.CoeffsModifyClicked]; }
            set { this[Item.CoeffsModifyClicked] = value; }
        }

        /// <summary>
        /// ピーク位置情報List
        /// </summary>
        public PropsList<PeakInfoProp> PkPeakInfo
        {
            // Read-only list of PeakInfoProp entries, marked with PropList like SpectrumInfo; the
            // element type is bound here by the cast to PropsList<PeakInfoProp>, which has to
            // agree with the type named in the attribute.
            get { return (PropsList<PeakInfoProp>)this[Item.PkPeakInfo]; }
        }
        #endregion
        //---------------------------------------------------------------------
    }
    #endregion

    #region Spectrum Info
    /// <summary>
    /// スペクトル情報
    /// </summary>
    [PropsClass]
    public class SpectrumInfoProp : PropsBase
    {
        //---------------------------------------------------------------------
        /// <summary>
        /// スペクトル情報が持つプロパティのタイプ
        /// 型を合わせることでIntelliSenceによる入力補完とタイプ検査が働くため、プロパティは必ず定義すること
        /// プロパティに定義されていないアイテムを設定した場合は実行時例外が発生する
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>
            /// スペクトル情報のオープン状態
            /// </summary>
            [PropItem(typeof(bool))]
            Open,

            /// <summary>
            /// ファイル名
            /// </summary>
            [PropItem(typeof(string))]
            FileName,

            /// <summary>
            /// グラフ色
            /// </summary>
            [PropItem(typeof(Color))]
            GraphColor,

            /// <summary>
            /// 係数
            /// </summary>
            [PropItem(typeof(string))]
            Coeff,

            /// <summary>
            /// ファイルパス
            /// </summary>
            [PropItem(typeof(string))]
            FilePath,

            /// <summary>
            /// シーケンス番号
            /// </summary>
            [PropItem(typeof(int))]
            Seq,

            /// <summary>
            /// CH
            /// </summary>
            [PropItem(typeof(int))]
            Channel,
        }
        //---------------------------------------------------------------------
        public SpectrumInfoProp()
            : base(typeof(Item), "1.00")
        {
        }
        #region プロパティ
        /// <summary>
        /// スペクトル情報のオープン状態
        /// </summary>
        public bool Open
        {
            // Open state for this one spectrum entry; each SpectrumInfoProp held in
            // PeakCompProp.SpectrumInfo carries its own flag.
            get { return (bool)this[Item.Open]; }
            set { this[Item.Open] = value; }
        }

        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName
        {
            // FileName and FilePath are stored as two separate strings; nothing here derives one
            // from the other, so changing one leaves the other as it was.
            get { return (string)this[Item.FileName]; }
            set { this[Item.FileName] = value; }
        }

        /// <summary>
        /// グラフ色
        /// </summary>
        public Color GraphColor
        {
            // Graph colour of this spectrum as a Color struct; the cast needs a Color to be stored
            // under the key.
            get { return (Color)this[Item.GraphColor]; }
            set { this[Item.GraphColor] = value; }
        }

        /// <summary>
        /// 係数
        /// </summary>
        public string Coeff
        {
            // The coefficient is held as a string, not a number, so any numeric use needs a parse
            // step outside this property.
            get { return (string)this[Item.Coeff]; }
            set { this[Item.Coeff] = value; }
        }

        /// <summary>
        /// ファイルパス
        /// </summary>
        public string FilePath
        {
            get { return (string)this[Item.FilePath]; }
            set { this[Item.FilePath] = value; }
        }

        /// <summary>
        /// シーケンス番号
        /// </summary>
        public int Seq
        {
            get { return (int)this[Item.Seq]; }
            // Any int is accepted, including zero and negatives, and duplicate Seq values across
            // entries of the list are not rejected here.
            set { this[Item.Seq] = value; }
        }

        /// <summary>
        /// CH
        /// </summary>
        public int Channel
        {
            // Channel number as an int, stored under its own key separately from Seq.
            get { return (int)this[Item.Channel]; }
            set { this[Item.Channel] = value; }
        }
        #endregion
        //---------------------------------------------------------------------
    }
    #endregion

    #region PK Spectrum Disp
    /// <summary>
    /// グラフ表示設定
    /// </summary>
    [PropsClass]
    public class PKSpectrumDispProp : PropsBase
    {
        //---------------------------------------------------------------------
        /// <summary>
        /// グラフ表示設定が持つプロパティのタイプ
        /// 型を合わせることでIntelliSenceによる入力補完とタイプ検査が働くため、プロパティは必ず定義すること
        /// プロパティに定義されていないアイテムを設定した場合は実行時例外が発生する
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>
            /// 開始波長
            /// </summary>
            [PropItem(typeof(double))]
            StrtWL,

            /// <summary>
            /// 終了波長
            /// </summary>
            [PropItem(typeof(double))]
            EndWL,

            /// <summary>
            /// 最大検出強度
            /// </summary>
            [PropItem(typeof(double))]
            MaxIntensity,

            /// <summary>
            /// 最小検出強度
            /// </summary>
            [PropItem(typeof(double))]
            MinIntensity,

            /// <summary>
            /// 強度ズーム値
            /// </summary>
            [PropItem(typeof(double))]
            ZoomIntensity,

            /// <summary>
            /// 放射線位置画像
            /// </summary>
            [PropItem(typeof(int))]
            GraphWidth,

            /// <summary>
            /// 放射線位置画像の高さ
            /// </summary>
            [PropItem(typeof(int))]
            GraphHeight,

            /// <summary>
            /// 放射線位置画像のストレッチ幅
            /// </summary>
            [PropItem(typeof(int))]
            StretchWidth,

            /// <summary>
            /// 放射線位置画像のストレッチ高さ
            /// </summary>
            [PropItem(typeof(int))]
            StretchHeight,
        }
        //---------------------------------------------------------------------
        public PKSpectrumDispProp()
            : base(typeof(Item), "1.00")
        {
        }
        #region プロパティ
        /// <summary>
        /// 開始波長
        /// </summary>
        public double StrtWL
        {
            // StrtWL and EndWL give the wavelength range of the graph; each is stored on its own,
            // so the getter returns whatever was last set without comparing it to EndWL.
            get { return (double)this[Item.StrtWL]; }
            set { this[Item.StrtWL] = value; }
        }

        /// <summary>
        /// 終了波長
        /// </summary>
        public double EndWL
        {
            // No check keeps EndWL above StrtWL; a range set with the ends swapped, for example
            // StrtWL 5.0 and EndWL 2.0, is stored as given.
            get { return (double)this[Item.EndWL]; }
            set { this[Item.EndWL] = value; }
        }

        /// <summary>
        /// 最大検出強度
        /// </summary>
        public double MaxIntensity
        {
            // Maximum detected intensity for the graph, paired with MinIntensity below; both are
            // doubles and this class does not order them.
            get { return (double)this[Item.MaxIntensity]; }
            set { this[Item.MaxIntensity] = value; }
        }

        /// <summary>
        /// 最小検出強度
        /// </summary>
        public double MinIntensity
        {
            get { return (double)this[Item.MinIntensity]; }
            set { this[Item.MinIntensity] = value; }
        }

        /// <summary>
        /// 強度ズーム値
        /// </summary>
        public double ZoomIntensity
        {
            // Zoom value for intensity kept as a double; a zero or negative value is stored
            // without complaint, since the setter passes it straight to the indexer.
            get { return (double)this[Item.ZoomIntensity]; }
            set { this[Item.ZoomIntensity] = value; }
        }

        /// <summary>
        /// 放射線位置画像
        /// </summary>
        public int GraphWidth
        {
            // GraphWidth, GraphHeight, StretchWidth and StretchHeight are four separate int keys,
            // so the stretch size is not computed from the graph size here.
            get { return (int)this[Item.GraphWidth]; }
            set { this[Item.GraphWidth] = value; }
        }

        /// <summary>
        /// 放射線位置画像の高さ
        /// </summary>
        public int GraphHeight
        {
            get { return (int)this[Item.GraphHeight]; }
            set { this[Item.GraphHeight] = value; }
        }

        /// <summary>
        /// 放射線位置画像のストレッチ幅
        /// </summary>
        public int StretchWidth
        {
            // Stretch width is set independently; setting GraphWidth does not update it.
            get { return (int)this[Item.StretchWidth]; }
            set { this[Item.StretchWidth] = value; }
        }

        /// <summary>
        /// 放射線位置画像のストレッチ高さ
        /// </summary>
        public int StretchHeight
        {
            get { return (int)this[Item.StretchHeight]; }
            set { this[Item.StretchHeight] = value; }
        }
        #endregion
        //---------------------------------------------------------------------
    }
    #endregion

    #region Spectrum Multi Display Setting
    /// <summary>
    /// 多面図表示設定
    /// </summary>
    [PropsClass]
    public class STMultiDisplaySettingProp : PropsBase
    {
        //---------------------------------------------------------------------
        /// <summary>
        /// STMultiDisplaySettingPropが持つプロパティのタイプ
        /// 型を合わせることでIntelliSenceによる入力補完とタイプ検査が働くため、プロパティは必ず定義すること
        /// プロパティに定義されていないアイテムを設定した場合は実行時例外が発生する
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>
            /// 1画面/2画面モード
            /// true:二画面,false:一画面
            /// </summary>
            [PropItem(typeof(bool))]
            PaneMode,

            /// <summary>
            /// グラフ番号
            /// </summary>
            [PropItem(typeof(bool))]
            PaneNumber,

            /// <summary>
            /// 多面図（左画面）表示設定
            /// </summary>
            [PropItem(typeof(MultiDisplaySettingsProp))]
            MultiDisplayPropLeft,
            /// <summary>
            /// 多面図（右画面）表示設定
            /// </summary>
            [PropItem(typeof(MultiDisplaySettingsProp))]
            MultiDisplayPropRight,
        }
        //---------------------------------------------------------------------

        public STMultiDisplaySettingProp()
            : base(typeof(Item), "1.00")
        {
            // Runs after the base(typeof(Item), "1.00") call, because C# runs the base constructor
            // first, so these setters write into an object already built around this Item enum;
            // this is the only constructor in the file that sets starting values, and PaneMode
            // starts in two-pane mode.
            this.PaneMode = true;
            // PaneNumber also starts true; MultiDisplayPropLeft and MultiDisplayPropRight get no
            // value in this constructor, so they hold whatever the base class gives an unset key.
            this.PaneNumber = true;
        }
        #region プロパティ
        /// <summary>
        /// 1画面/2画面モード
        /// true:二画面,false:一画面
        /// </summary>
        public bool PaneMode
        {
            // The class does not hide or clear the right-side settings when this flag is false;
            // both pane objects stay stored whatever the mode.
            get { return (bool)this[Item.PaneMode]; }
            set { this[Item.PaneMode] = value; }
        }

        /// <summary>
        /// グラフ番号
        /// </summary>
        public bool PaneNumber
        {
            // Declared bool by both its PropItem attribute and this cast, so the graph number here
            // has only two values; the constructor starts it at true.
            get { return (bool)this[Item.PaneNumber]; }
            set { this[Item.PaneNumber] = value; }
        }

        /// <summary>
        /// 多面図（左画面）表示設定
        /// </summary>
        public MultiDisplaySettingsProp MultiDisplayPropLeft
        {
            // Left-pane settings: a whole MultiDisplaySettingsProp with its own lists and nested
            // setting objects, reached through this one key.
            get { return (MultiDisplaySettingsProp)this[Item.MultiDisplayPropLeft]; }
            // Assigning replaces the left-pane settings object as a whole; the right pane's object
            // sits under a separate key and is untouched.
            set { this[Item.MultiDisplayPropLeft] = value; }
        }
        /// <summary>
        /// 多面図（右画面）表示設定
        /// </summary>
        public MultiDisplaySettingsProp MultiDisplayPropRight
        {
            // Right-pane settings with the same type and layout as the left, so each pane can be
            // configured on its own.
            get { return (MultiDisplaySettingsProp)this[Item.MultiDisplayPropRight]; }
            set { this[Item.MultiDisplayPropRight] = value; }
        }

        #endregion
        //---------------------------------------------------------------------
    }
    #endregion

    #region Multi Display Settings
    /// <summary>
    /// Multi Display Settings
    /// </summary>
    [PropsClass]
    public class MultiDisplaySettingsProp : PropsBase
    {
        //---------------------------------------------------------------------
        /// <summary>
        /// MultiDisplaySettingsが持つプロパティのタイプ
        /// 型を合わせることでIntelliSenceによる入力補完とタイプ検査が働くため、プロパティは必ず定義すること
        /// プロパティに定義されていないアイテムを設定した場合は実行時例外が発生する
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>
            /// 1画面/2画面モード
            /// true:二画面,false:一画面
            /// </summary>
            [PropItem(typeof(bool))]
            Type,

            /// <summary>
            /// グラフ表示モード
            /// on = ONLINE:true (OFFLINE:false)
            /// </summary>
            [PropItem(typeof(bool))]
            Online,

            /// <summary>
            /// グラフ表示設定
            /// </summary>
            [PropList(typeof(SpectrumDispProp))]
            SpectrumDisp,

            /// <summary>
            /// Common Settings
            /// </summary>
            [PropItem(typeof(CommonSettingProp))]
            CommonSetting,

            /// <summary>
            /// Setting ウィンドウの Graph Display
            /// ダイアログを開いた際にSettingの値を記録しておきます。
            /// </summary>
            [PropItem(typeof(GraphDisplayProp))]
            GraphDisplay,

            /// <summary>
            /// Setting ウィンドウの Multi Display
            /// ダイアログを開いた際にSettingの値を記録しておきます。
            /// </summary>
            [PropItem(typeof(MultiDisplayProp))]
            MultiDisplay,

            /// <summary>
            /// Setting ウィンドウの Option Display　1
            /// ダイアログを開いた際にSettingの値を記録しておきます。
            /// </summary>
            [PropItem(typeof(OptionDisplayProp1))]
            OptionDisplay1,

            /// <summary>
            /// Setting ウィンドウの Option Display　2
            /// ダイアログを開いた際にSettingの値を記録しておきます。
            /// </summary>
            [PropItem(typeof(OptionDisplayProp2))]
            OptionDisplay2,

            /// <summary>
            /// Setting ウィンドウの Option Display　3
            /// ダイアログを開いた際にSettingの値を記録しておきます。
            /// </summary>
            [PropItem(typeof(OptionDisplayProp3))]
            OptionDisplay3,

            /// <summary>
            /// Setting ウィンドウの Option Display　4
            /// ダイアログを開いた際にSettingの値を記録しておきます。
            /// </summary>
            [PropItem(typeof(OptionDisplayProp4))]
            OptionDisplay4,

            /// <summary>
            /// 有効検出強度最大値
            /// </summary>
            [PropItem(typeof(double))]
            MaxIntensity,

            /// <summary>
            /// 有効検出強度最小値
            /// </summary>
            [PropItem(typeof(double))]
            MinIntensity,

            /// <summary>
            /// 波長最大値
            /// </summary>
            [PropItem(typeof(double))]
            MaxWL,

            /// <summary>
            /// 波長最小値
            /// </summary>
            [PropItem(typeof(double))]
            MinWL,

            /// <summary>
            /// 応答関数位置
            /// </summary>
            [PropItem(typeof(CoordinatesProp))]
            CoordinateProp,

            /// <summary>
            /// 条件パラメータ
            /// </summary>
            [PropItem(typeof(AnalysisParameterProp))]
            AnalysisParamProp,

            /// <summary>
            /// 条件パラメータリスト
            /// </summary>
            [PropList(typeof(AnalysisProp))]
            AnalysisParams,

            /// <summary>
            /// 条件パラメータヘッダー
            /// </summary>
            [PropItem(typeof(AnalysisParameterHeaderProp))]
            AnalysisParamHeader,

            /// <summary>
            /// 強度最大値　文字列長さ
            /// </summary>
            [PropItem(typeof(int))]
            MaxIntLength,

            /// <summary>
            /// Note 文字列長さ
            /// </summary>
            [PropItem(typeof(int))]
            MaxNoteLength,

            /// <summary>
            /// Font 高さ設定
            /// </summary>
            [PropItem(typeof(int))]
            DefaultFontHeight,

            /// <summary>
            /// Font 名称設定
            /// </summary>
            [PropItem(typeof(string))]
            FontName,

            /// <summary>
            /// 条件パラメータ部、オプション分 合計文字数
            /// </summary>
            [PropItem(typeof(int))]
            OptionInfoMaxLength,
        }
        //---------------------------------------------------------------------
        public MultiDisplaySettingsProp()
            : base(typeof(Item), "1.00")
        {
        }
        #region プロパティ
        /// <summary>
        /// 1画面/2画面モード
        /// true:二画面,false:一画面
        /// </summary>
        public bool Type
        {
            // Type carries the same one- or two-pane meaning as STMultiDisplaySettingProp.PaneMode
            // but is a separate key in a separate object; no code here keeps the two in step.
            get { return (bool)this[Item.Type]; }
            set { this[Item.Type] = value; }
        }

        /// <summary>
        /// グラフ表示モード
        /// on = ONLINE:true (OFFLINE:false)
        /// </summary>
        public bool Online
        {
            // Online and Type are independent bools, so all four combinations can be stored.
            get { return (bool)this[Item.Online]; }
            set { this[Item.Online] = value; }
        }

        /// <summary>
        /// グラフ表示設定
        /// </summary>
        public PropsList<SpectrumDispProp> SpectrumDisp
        {
            // Read-only like the other list properties: the SpectrumDispProp entries are reached
            // and changed through the returned list, and the list is never replaced through this
            // property.
            get { return (PropsList<SpectrumDispProp>)this[Item.SpectrumDisp]; }
        }

        /// <summary>
        /// Common Settings
        /// </summary>
        public CommonSettingProp CommonSetting
        {
            // Common settings object for this pane; assigning swaps the whole nested object under
            // the CommonSetting key.
            get { return (CommonSettingProp)this[Item.CommonSetting]; }
            set { this[Item.CommonSetting] = value; }
        }

        /// <summary>
        /// Setting ウィンドウの Graph Display
        /// ダイアログを開いた際にSettingの値を記録しておきます。
        /// </summary>
        public GraphDisplayProp GraphDisplay
        {
            // GraphDisplay and the other Setting-window records below are whole objects, so each
            // record is written here by assigning a single object to its key.
            get { return (GraphDisplayProp)this[Item.GraphDisplay]; }
            set { this[Item.GraphDisplay] = value; }
        }

        /// <summary>
        /// Setting ウィンドウの Multi Display
        /// ダイアログを開いた際にSettingの値を記録しておきます。
        /// </summary>
        public MultiDisplayProp MultiDisplay
        {
            get { return (MultiDisplayProp)this[Item.MultiDisplay]; }
            set { this[Item.MultiDisplay] = value; }
        }

        /// <summary>
        /// Setting ウィンドウの Option Display　1
        /// ダイアログを開いた際にSettingの値を記録しておきます。
        /// </summary>
        public OptionDisplayProp1 OptionDisplay1
        {
            // OptionDisplay1 to OptionDisplay4 each have their own declared type and key, so each
            // slot is type-checked against its own class through these properties.
            get { return (OptionDisplayProp1)this[Item.OptionDisplay1]; }
            set { this[Item.OptionDisplay1] = value; }
        }

        /// <summary>
        /// Setting ウィンドウの Option Display　2
        /// ダイアログを開いた際にSettingの値を記録しておきます。
        /// </summary>
        public OptionDisplayProp2 OptionDisplay2
        {
            get { return (OptionDisplayProp2)this[Item.OptionDisplay2]; }
            set { this[Item.OptionDisplay2] = value; }
        }

        /// <summary>
        /// Setting ウィンドウの Option Display　3
        /// ダイアログを開いた際にSettingの値を記録しておきます。
        /// </summary>
        public OptionDisplayProp3 OptionDisplay3
        {
            get { return (OptionDisplayProp3)this[Item.OptionDisplay3]; }
            set { this[Item.OptionDisplay3] = value; }
        }

        /// <summary>
        /// Setting ウィンドウの Option Display　4
        /// ダイアログを開いた際にSettingの値を記録しておきます。
        /// </summary>
        public OptionDisplayProp4 OptionDisplay4
        {
            // The last of the four option records; like the others it starts with whatever the
            // base class gives an unset key, since the constructor sets nothing.
            get { return (OptionDisplayProp4)this[Item.OptionDisplay4]; }
            set { this[Item.OptionDisplay4] = value; }
        }

        /// <summary>
        /// 有効検出強度最大値
        /// </summary>
        public double MaxIntensity
        {
            // Largest valid detected intensity for this pane; it is distinct from
            // PKSpectrumDispProp.MaxIntensity, which is a key of a different Item enum.
            get { return (double)this[Item.MaxIntensity]; }
            set { this[Item.MaxIntensity] = value; }
        }

        /// <summary>
        /// 有効検出強度最小値
        /// </summary>
        public double MinIntensity
        {
            // Nothing orders MinIntensity against MaxIntensity; for example Min 100 with Max 50 is
            // stored as given.
            get { return (double)this[Item.MinIntensity]; }
            set { this[Item.MinIntensity] = value; }
        }

        /// <summary>
        /// 波長最大値
        /// </summary>
        public double MaxWL
        {
            // Wavelength limits for this pane; MaxWL and MinWL are independent of the StrtWL and
            // EndWL range in PKSpectrumDispProp.
            get { return (double)this[Item.MaxWL]; }
            set { this[Item.MaxWL] = value; }
        }

        /// <summary>
        /// 波長最小値
        /// </summary>
        public double MinWL
        {
            get { return (double)this[Item.MinWL]; }
            set { this[Item.MinWL] = value; }
        }

        /// <summary>
        /// 応答関数位置
        /// </summary>
        public CoordinatesProp CoordinateProp
        {
            // Response-function position, held as one nested CoordinatesProp object under the
            // CoordinateProp key.
            get { return (CoordinatesProp)this[Item.CoordinateProp]; }
            set { this[Item.CoordinateProp] = value; }
        }

        /// <summary>
        /// 条件パラメータ
        /// </summary>
        public AnalysisParameterProp AnalysisParamProp
        {
            // AnalysisParamProp, AnalysisParams and AnalysisParamHeader are three separate keys,
            // holding a parameter object, a list of AnalysisProp entries and a header object, with
            // no link between them enforced here.
            get { return (AnalysisParameterProp)this[Item.AnalysisParamProp]; }
            set { this[Item.AnalysisParamProp] = value; }
        }

        /// <summary>
        /// 条件パラメータリスト
        /// </summary>
        public PropsList<AnalysisProp> AnalysisParams
        {
            // List-valued, so only a getter exists; entries are changed on the returned
            // PropsList<AnalysisProp>.
            get { return (PropsList<AnalysisProp>)this[Item.AnalysisParams]; }
        }

        /// <summary>
        /// 条件パラメータヘッダー
        /// </summary>
        public AnalysisParameterHeaderProp AnalysisParamHeader
        {
            get { return (AnalysisParameterHeaderProp)this[Item.AnalysisParamHeader]; }
            set { this[Item.AnalysisParamHeader] = value; }
        }

        /// <summary>
        /// 強度最大値　文字列長さ
        /// </summary>
        public int MaxIntLength
        {
            // Character-length limits are plain ints; a zero or negative value is stored as given,
            // since the setter does no range check.
            get { return (int)this[Item.MaxIntLength]; }
            set { this[Item.MaxIntLength] = value; }
        }

        /// <summary>
        /// Note 文字列長さ
        /// </summary>
        public int MaxNoteLength
        {
            // Maximum length of the Note text, kept separately from MaxIntLength and
            // OptionInfoMaxLength.
            get { return (int)this[Item.MaxNoteLength]; }
            set { this[Item.MaxNoteLength] = value; }
        }

        /// <summary>
        /// Font 高さ設定
        /// </summary>
        public int DefaultFontHeight
        {
            // Font height and FontName together describe the text font; they are separate keys,
            // and neither setter checks the other.
            get { return (int)this[Item.DefaultFontHeight]; }
            set { this[Item.DefaultFontHeight] = value; }
        }

        /// <summary>
        /// Font 名称設定
        /// </summary>
        public string FontName
        {
            // Font name as a string; a null stored value reads back as null through the reference
            // cast.
            get { return (string)this[Item.FontName]; }
            set { this[Item.FontName] = value; }
        }

        /// <summary>
        /// 条件パラメータ部、オプション分 合計文字数
        /// </summary>
        public int OptionInfoMaxLength
        {
            // Total character count for the option part of the condition parameters, the last key
            // in this Item enum; as with the other lengths, no limit is applied here.
            get { return (int)this[Item.OptionInfoMaxLength]; }
            set { this[Item.OptionInfoMaxLength] = value; }
        }
        #endregion
        //---------------------------------------------------------------------
    }
    #endregion
}

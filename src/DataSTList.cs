/*
 * Processes a list of spectral profiles (DataST items) for report output, multi-point display,
 * curve fitting and spectrum arithmetic, drawing through GDI+ Graphics into enhanced metafiles.
 * Report calls go through MatchesType, FindMatch and then Draw or GetText, which choose a
 * peak-synthesis, curve-fitting or plain spectrum graph for the matched item. Multi-display
 * drawing copies the incoming settings into MainProps, then copies each pane's settings into the
 * shared drawProps that DrawGraph hands to one of six layout renderers. Curve fitting keeps its
 * state in fields between calls: CalcWaveForm fills dSourceInt, CalcCurveFit or ReCalcCurveFit
 * build the per-peak curves, their sum and the residual, and the fitting Draw renders them and
 * records handle rectangles. Spectral arithmetic runs SpectralCalculation first and then its Draw,
 * whose result graph sets the ranges that ApplyChanges writes back; SaveSpectrumCalculation saves
 * the computed arrays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Condition;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.DrawLib;
using Calvetix.XB.Epma.Manager;
using Calvetix.XB.Epma.MathLib;
using Calvetix.XB.Epma.Properties;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Service;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data
{
    /// <summary>
    /// 分光プロファイルと分光プロファイルリストのデータ処理クラスです。
    /// </summary>
    [Serializable()]
    public class DataSTList : DataList
    {
        #region 定数

        private const double WIDTHPERSENT = 0.060314;
        private const double HEIGHTPERSENT = 0.084;
        /// <summary>
        /// Left offset, in pixels, of every graph drawn by the spectral-calculation Draw.
        /// </summary>
        private const int GRAPHBOUNDARYLOCX = 50;
        private const int GRAPHBOUNDARYLOCY = 25;
        /// <summary>
        /// Pixels subtracted from the panel width to get the plot width in the spectral-calculation
        /// Draw; a 900-pixel panel gives an 800-pixel plot.
        /// </summary>
        private const int DISPLAYAREA = 100;
        private const string DEFAULTFONT = Constants.DEFAULTFONT;
        private const int DEFAULTFONTSIZE = 9;
        private const int SCALEHEIGHT = 20;
        private const int LINEHEIGHT = 20;

        #endregion

        #region メンバ

        /// <summary>
        /// Sum of the open separated-peak curves, rebuilt by MakeFitProfile. It is null until a fit
        /// profile exists, and again after ReCalcCurveFit finds no peaks. SelectDiffCurve uses it
        /// to form the residual.
        /// </summary>
        private double[] dFeedingInt;
        /// <summary>
        /// Working intensity for curve fitting: raw or smoothed data with the background removed
        /// and negatives set to 0 by CalcWaveForm. The fitting Draw loads raw intensities here when
        /// it is still empty.
        /// </summary>
        private double[] dSourceInt;
        /// <summary>
        /// Point-by-point residual, dSourceInt minus dFeedingInt, or dSourceInt itself when no fit
        /// sum exists. SelectDiffCurve fills it, and the lower graph shows it when DiffCurve is
        /// set.
        /// </summary>
        private double[] dRemain;
        /// <summary>
        /// Second derivative of dSourceInt from SelectDiffCurve; the lower graph shows it when
        /// DiffCurve is not set.
        /// </summary>
        private double[] dDifferential;
        /// <summary>
        /// Sum of the absolute residual values, printed with two decimals in the lower graph's
        /// label.
        /// </summary>
        private double dRemainAreaInt;
        /// <summary>
        /// The multi-display Draw replaces this with the left pane's font and restores it
        /// afterwards. DrawGraph and DisplayDataName take their spacing from it, and the
        /// spectral-calculation Draw lays out its rows by its height.
        /// </summary>
        private Font defaultFont = new Font(DEFAULTFONT, DEFAULTFONTSIZE);//デフォルトフォント
        /// <summary>
        /// Working copy of one pane's settings. DrawTargetPane overwrites it before each pane, so
        /// DrawGraph and DisplayDataName see the pane being drawn. DrawGraph may switch its 3D and
        /// axis flags.
        /// </summary>
        private MultiDisplaySettingsProp drawProps = new MultiDisplaySettingsProp();//多点表示の描画プロパティ
        /// <summary>
        /// Last settings passed to the multi-display Draw. They are serialized as XML under the key
        /// MainProps, and in the multi-display application they are drawn again for report
        /// graphics.
        /// </summary>
        private STMultiDisplaySettingProp MainProps = new STMultiDisplaySettingProp();//多点表示の描画プロパティ
        private List<Point> peakGraphPointList = new List<Point>();
        private List<string> peakNameList = new List<string>();
        private List<double> peakWLList = new List<double>();
        private List<double> peakIntensityList = new List<double>();
        /// <summary>
        /// Top-left corner and size of the upper curve-fitting graph. The curve-fitting Draw sets
        /// them and DrawHandle and ConvertToPoint read them, so handle positions depend on that
        /// Draw having run.
        /// </summary>
        private int graphLocX;
        private int graphLocY;
        private int graphheight;
        private int graphwidth;
        /// <summary>
        /// Y range of the lower residual or derivative graph. SetIntesityScale sets it; when
        /// neither array exists, the range from the previous draw is kept.
        /// </summary>
        private double maxInt;
        private double minInt;
        private GraphSTOptionInfo graphSTOptionInfo = new GraphSTOptionInfo();//スペクトラムの描画オプション情報プロパティ
        private GraphSTAnalysisParams graphSTAnalysisParams = new GraphSTAnalysisParams();//スペクトラムの描画解析パラメーター情報プロパティ
        /// <summary>
        /// One renderer per multi-display layout; DrawGraph gives the chosen one its bounds, the
        /// data list and the settings on every call.
        /// </summary>
        private GraphSTOverlap3D graphSTOverlap3D = new GraphSTOverlap3D();
        private GraphSTOverlapMultiScale graphSTOverlapMultiScale = new GraphSTOverlapMultiScale();
        private GraphSTOverlapSingleScale graphSTOverlapSingleScale = new GraphSTOverlapSingleScale();
        private GraphSTOverlapStandardScale graphSTOverlapStandardScale = new GraphSTOverlapStandardScale();
        private GraphSTTileNormal graphSTTileNormal = new GraphSTTileNormal();
        private GraphSTTileCommonXAxis graphSTTileCommonX = new GraphSTTileCommonXAxis();
        /// <summary>
        /// Index j matches SeperationPk[j]. MakeFitProfile clears both lists and refills them with
        /// one wavelength array and one intensity array per peak.
        /// </summary>
        public List<double[]> dCurveWL = new List<double[]>();//プロファイル分割によって分割された各ピークの波長
        public List<double[]> dCurveInt = new List<double[]>();//プロファイル分割によって分割された各ピークの強度
        /// <summary>
        /// Hit rectangles of the drawn handles, 4 by 4 pixels, one per open peak in SeperationPk
        /// order. They are rebuilt on each curve-fitting Draw and exposed through the GetHandle
        /// methods.
        /// </summary>
        private List<Rectangle> handleCentre = new List<Rectangle>();//ピーク中心波長のコントロールポイント
        private List<Rectangle> handleLHM = new List<Rectangle>();//左極値コントロールポイント
        private List<Rectangle> handleRHM = new List<Rectangle>();//右極値コントロールポイント
        /// <summary>
        /// Private copy of the fitting settings; each public fitting method first copies its
        /// argument here. Results written to it (centres, widths, areas) are read back through
        /// GetCurveInfo, as the report Draw does.
        /// </summary>
        private CurveProp _curveProp = new CurveProp();//曲線フィッティングプロパティ
        /// <summary>
        /// Operand names P1 to P5 found in the current expression, filled by GetOperands in
        /// ascending order.
        /// </summary>
        private List<string> profiles = new List<string>();//計算式からプロファイル名
        /// <summary>
        /// Result wavelengths from the calculation library. The spectral-calculation Draw draws
        /// them, ApplyChanges copies them into a data item, and SaveSpectrumCalculation saves them.
        /// </summary>
        private double[] calcWavelength = null;//スペクトルデータ計算：計算波長リスト
        /// <summary>
        /// The spectral-calculation Draw sets this to the top of the result graph's intensity
        /// range; ApplyChanges writes it as IntensityFS.
        /// </summary>
        private double calcMaxIntensity;//スペクトルデータ計算：計算波長上限
        /// <summary>
        /// When the result graph is drawn, calcMinWavelength receives the scaled EndWL and
        /// calcMaxWavelength the scaled StartWL of the first data item. ApplyChanges converts both
        /// back to Angstrom.
        /// </summary>
        private double calcMinWavelength;//スペクトルデータ計算：計算波長下限
        private double calcMaxWavelength;//スペクトルデータ計算：計算波長上限
        /// <summary>
        /// Dwell time of the base operand, or 1 when that is below 1E-07. It converts the result
        /// between counts and cps, and ApplyChanges writes it back.
        /// </summary>
        private double calcSamplingTiem;//スペクトルデータ計算：測定時間
        private double[] calcIntensity = null;//スペクトルデータ計算：計算強度リスト
        /// <summary>
        /// Point count that GetResultData returns along with the result arrays.
        /// </summary>
        private int lencal;//計算データの個数
        #endregion

        #region インスタンスの初期化

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public DataSTList()
            : base(AnalyzerType.STEPXDispersePreProcess)
        {
            // LoadListProps, SaveListProps and SetMultiDispSpectrumProp cast DataListProp to
            // STDataListProp, so the instance must start with this type.
            this.DataListProp = new STDataListProp();
        }

        /// <summary>
        /// 逆シリアル化用コンストラクタ
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        protected DataSTList(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A fresh default is created first, so a missing or empty stored value still leaves
            // usable settings.
            MainProps = new STMultiDisplaySettingProp();
            if (info != null)
            {
                // Reads the XML string that GetObjectData stores under the same key.
                string baseprops = info.GetString("MainProps");
                if (!String.IsNullOrEmpty(baseprops))
                    MainProps.LoadXml(baseprops);
            }
        }

        /// <summary>
        /// シリアル化
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first; MainProps is added as XML so the deserializing
            // constructor can reload it.
            base.GetObjectData(info, context);
            if (info != null)
                info.AddValue("MainProps", MainProps.SaveXml());
        }

        #endregion

        #region レポート出力

        /// <summary>
        /// 多点表示アプリケーションで動作しているかを判定します。
        /// </summary>
        private bool isApplicationMulti()
        {
            // The application is identified by the AppDomain friendly name. When it equals the
            // text of ToolType.Multi, the report paths switch to drawing MainProps.
            return AppDomain.CurrentDomain.FriendlyName == ToolType.Multi.ToString();
        }

        /// <summary>
        /// レポート用の描画画像を生成します。
        /// </summary>
        /// <param name="type">レポートデータ種別</param>
        /// <param name="width">描画サイズ幅</param>
        /// <param name="height">描画サイズ高さ</param>
        public override MemoryStream MakeImage(ReportDataTypeBase type, int width, int height)
        {
            // Stays null when Draw declines the type or finds no matching data, so callers get
            // null rather than an empty image.
            MemoryStream stream = null;
            using (var emf = new EnhancedMetafile(width, height))
            {
                emf.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                emf.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                emf.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                // The stream is read inside the using block, before the metafile is disposed.
                if (Draw(type, emf.Graphics, width, height))
                    stream = emf.MemoryStream;
            }
            return stream;
        }

        /// <summary>
        /// レポート用の描画を行います。
        /// </summary>
        /// <param name="type">レポートデータ種別</param>
        /// <param name="g">グラフィックデータ</param>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        /// <returns>描画した場合はtrue</returns>
        public bool Draw(ReportDataTypeBase type, Graphics g, int width, int height)
        {
            // Only graphic report types draw here; text and table output go through GetText.
            if (type.Type != ReportDataType.Graphic)
                return false;

            // The cast assumes MatchesType has already accepted a ReportDataTypeST.
            ReportDataTypeST stType = (ReportDataTypeST)type;
            // In the multi-display application the report shows the stored multi-display layout,
            // whatever filter the type carries.
            if (isApplicationMulti())
            {
                Draw(g, width, height, MainProps);
            }
            else
            {
                // FindMatch returns either the first item or null, depending on the filters in the
                // type.
                DataST data = FindMatch(stType) as DataST;
                if (data == null)
                    return false;
                STDataProcProp dataProp = data.DataProp as STDataProcProp;

                // Synthesis wins when both flags are set, and GetAvailableTypes sets both on every
                // type it builds.
                if (stType.GraphicDrawSynthesis)
                {
                    //ピーク合成の描画
                    PeakCompProp peakComp = dataProp.PeakComp;
                    if (peakComp == null)
                        return false;
                    // The synthesis settings take a fresh copy of the peak info on every report
                    // draw.
                    peakComp.PkPeakInfo.Clear();
                    if (dataProp.STProcess.PeakInfo != null)
                    {
                        for (int i = 0; i < dataProp.STProcess.PeakInfo.Count; i++)
                        {
                            var source = dataProp.STProcess.PeakInfo[i];
                            PeakInfoProp peakInfo = new PeakInfoProp();
                            peakInfo.AreaIntensity = source.AreaIntensity;
                            peakInfo.AsymmetricIndex = source.AsymmetricIndex;
                            peakInfo.BGIntensity = source.BGIntensity;
                            peakInfo.BGMinusWL = source.BGMinusWL;
                            peakInfo.BGPlusWL = source.BGPlusWL;
                            peakInfo.Element = source.Element;
                            peakInfo.HalfMargin = source.HalfMargin;
                            peakInfo.IntensityRatio = source.IntensityRatio;
                            peakInfo.LeftHalfMargin = source.LeftHalfMargin;
                            peakInfo.NetIntensity = source.NetIntensity;
                            peakInfo.PeakDistance = source.PeakDistance;
                            peakInfo.PeakName = source.PeakName;
                            peakInfo.PeakPos = source.PeakPos;
                            peakInfo.PeakWL = source.PeakWL;
                            peakInfo.PkIntensity = source.PkIntensity;
                            peakInfo.RtHalfMargin = source.RtHalfMargin;
                            peakInfo.XRayType = source.XRayType;
                            peakComp.PkPeakInfo.Add(peakInfo);
                        }
                    }
                    // A default spectrum entry is added only when none exists yet, so saved
                    // synthesis settings keep their own entries.
                    if (peakComp.SpectrumInfo.Count == 0)
                    {
                        SpectrumInfoProp spectrumInfo = new SpectrumInfoProp();
                        spectrumInfo.Open = true;
                        // The name joins the element text, the X-ray type text and the file name
                        // after the last backslash. The next line cuts the joined text at its
                        // first '.'.
                        spectrumInfo.FileName = data.XRay.Element.ToString() + data.XRay.XRayType.ToString() + data.DataFile.FilePath.Substring(data.DataFile.FilePath.LastIndexOf('\\') + 1);
                        spectrumInfo.FileName = spectrumInfo.FileName.Substring(0, spectrumInfo.FileName.IndexOf('.'));
                        spectrumInfo.FilePath = data.DataFile.FilePath.ToString();
                        spectrumInfo.GraphColor = Color.Red;
                        spectrumInfo.Channel = data.Channel;
                        spectrumInfo.Seq = data.Sequence;
                        peakComp.SpectrumInfo.Add(spectrumInfo);
                    }
                    // The graph keeps margins of 8% left and right and 10% top and bottom; a 1000
                    // by 800 image gives an 840 by 640 graph.
                    int graphWidth = (int)(width - width * 0.08 * 2.0);
                    int graphHeight = (int)(height - height * 0.1 * 2.0);
                    peakComp.PkSpectrumDisp.GraphWidth = graphWidth;
                    peakComp.PkSpectrumDisp.GraphHeight = graphHeight;
                    // Zero stretch and zoom values, together with the item's own wavelength and
                    // intensity limits, show the whole spectrum unmagnified.
                    peakComp.PkSpectrumDisp.StretchHeight = 0;
                    peakComp.PkSpectrumDisp.ZoomIntensity = 0;
                    peakComp.PkSpectrumDisp.StretchWidth = 0;
                    peakComp.PkSpectrumDisp.StrtWL = data.StartWL;
                    peakComp.PkSpectrumDisp.EndWL = data.EndWL;
                    peakComp.PkSpectrumDisp.MaxIntensity = data.MaxIntensity;
                    peakComp.PkSpectrumDisp.MinIntensity = data.MinIntensity;

                    // A separate list holding only this item computes the synthesis with
                    // PeakGouseiMake and then draws it.
                    DataSTListPeakComp peakCompList = new DataSTListPeakComp();
                    peakCompList.ClearData();
                    peakCompList.AddData(data);
                    peakCompList.PeakGouseiMake(peakComp);
                    peakCompList.Draw(g, width, height, peakComp);
                }
                else if (stType.GraphicDrawSeparation)
                {
                    //曲線フィッティングの描画
                    CurveProp curveProp = dataProp.CurveFitting;
                    if (curveProp == null)
                        return false;
                    // A new list holding only this item carries the fitting state, so this list's
                    // fitting fields are not changed.
                    DataSTList curveList = new DataSTList();
                    curveList.ClearData();
                    curveList.AddData(data);
                    // Peak labels are refreshed from the processing results on every report draw,
                    // as in the synthesis branch.
                    curveProp.CurvePeakInfo.Clear();
                    if (dataProp.STProcess.PeakInfo != null)
                    {
                        for (int i = 0; i < dataProp.STProcess.PeakInfo.Count; i++)
                        {
                            var source = dataProp.STProcess.PeakInfo[i];
                            PeakInfoProp peakInfo = new PeakInfoProp();
                            peakInfo.AreaIntensity = source.AreaIntensity;
                            peakInfo.AsymmetricIndex = source.AsymmetricIndex;
                            peakInfo.BGIntensity = source.BGIntensity;
                            peakInfo.BGMinusWL = source.BGMinusWL;
                            peakInfo.BGPlusWL = source.BGPlusWL;
                            peakInfo.Element = source.Element;
                            peakInfo.HalfMargin = source.HalfMargin;
                            peakInfo.IntensityRatio = source.IntensityRatio;
                            peakInfo.LeftHalfMargin = source.LeftHalfMargin;
                            peakInfo.NetIntensity = source.NetIntensity;
                            peakInfo.PeakDistance = source.PeakDistance;
                            peakInfo.PeakName = source.PeakName;
                            peakInfo.PeakPos = source.PeakPos;
                            peakInfo.PeakWL = source.PeakWL;
                            peakInfo.PkIntensity = source.PkIntensity;
                            peakInfo.RtHalfMargin = source.RtHalfMargin;
                            peakInfo.XRayType = source.XRayType;
                            curveProp.CurvePeakInfo.Add(peakInfo);
                        }
                    }
                    // Read here for the fitted-sum colour of the default curve entries below.
                    AppSTConfigProp config = ConfigService.GetAnalyzerConfig(AnalyzerType.STEPXDispersePreProcess) as AppSTConfigProp;
                    // The measured spectrum and the fitted sum are added as the first two entries
                    // only when the list exists and is empty. Draw depends on this order: it takes
                    // the spectrum colour from CurveInfo[0] and the fitted-sum colour from
                    // CurveInfo[1].
                    if (curveProp.CurveInfo != null && curveProp.CurveInfo.Count == 0)
                    {
                        SpectrumCurveInfoProp spectrumCurve = new SpectrumCurveInfoProp();
                        spectrumCurve.CurveOpen = true;
                        spectrumCurve.CurvePath = data.XRay.Element.ToString() + data.XRay.XRayType.ToString() + data.DataFile.FilePath.Substring(data.DataFile.FilePath.LastIndexOf('\\') + 1);
                        spectrumCurve.CurvePath = spectrumCurve.CurvePath.Substring(0, spectrumCurve.CurvePath.IndexOf('.'));
                        spectrumCurve.CurveColor = Color.Red;
                        curveProp.CurveInfo.Add(spectrumCurve);

                        SpectrumCurveInfoProp fittingCurve = new SpectrumCurveInfoProp();
                        fittingCurve.CurveOpen = true;
                        fittingCurve.CurvePath = Resource.CurveFitting;
                        fittingCurve.CurveColor = config.ApplicationSTPeakColorSettings.ColorComp;
                        curveProp.CurveInfo.Add(fittingCurve);
                    }
                    // Clamped on the stored settings themselves, so the saved smoothing values
                    // keep at least 3 points and 1 pass.
                    if (curveProp.CurvWaveFormProcess.Points < 3)
                        curveProp.CurvWaveFormProcess.Points = 3;
                    if (curveProp.CurvWaveFormProcess.Counts < 1)
                        curveProp.CurvWaveFormProcess.Counts = 1;
                    int graphWidth = (int)(width - width * 0.08 * 2.0);
                    // Height is halved because the fitting view stacks the spectrum graph above
                    // the residual or derivative graph; an 800-pixel image gives (800 - 160) / 2 =
                    // 320.
                    int graphHeight = (int)((height - height * 0.1 * 2.0) / 2.0);
                    curveProp.CurvSpectrumDisp.GraphWidth = graphWidth;
                    curveProp.CurvSpectrumDisp.GraphHeight = graphHeight;
                    curveProp.CurvSpectrumDisp.StretchHeight = 0;
                    curveProp.CurvSpectrumDisp.ZoomIntensity = 0;
                    curveProp.CurvSpectrumDisp.StretchWidth = 0;
                    curveProp.CurvSpectrumDisp.StrtWL = data.StartWL;
                    curveProp.CurvSpectrumDisp.EndWL = data.EndWL;
                    curveProp.CurvSpectrumDisp.MaxIntensity = data.MaxIntensity;
                    curveProp.CurvSpectrumDisp.MinIntensity = data.MinIntensity;

                    // Runs first because it fills the list's dSourceInt, which SelectDiffCurve and
                    // Draw read.
                    curveList.CalcWaveForm(curveProp);
                    int peakCount = curveProp.SeperationPk.Count;
                    // With no separated peaks no curves are built, and Draw shows only the
                    // spectrum and the lower graph.
                    if (0 < peakCount)
                    {
                        curveList.ReCalcCurveFit(curveProp);
                        PropsList<SeperationPeakProp> curveInfo = curveList.GetCurveInfo();
                        // Area percentages are copied from the list's private copy back into the
                        // stored settings, where GetText reads them for the curve-fitting table.
                        for (int i = 0; i < curveProp.SeperationPk.Count; i++)
                            curveProp.SeperationPk[i].CurveAreaInt = curveInfo[i].CurveAreaInt;
                    }
                    curveList.Draw(g, width, height, curveProp);
                }
                else
                {
                    //スペクトルの描画
                    string sampleText = "00000";
                    // Font size is a fortieth of the width, kept between 8 and 12: a 400-pixel
                    // width gives 10, 800 gives 12, and 200 gives 8.
                    int fontSize = width / 40;
                    if (fontSize > 12)
                    {
                        fontSize = 12;
                        // Integer division: 960 by 150 gives 6 and the size stays 12, while 1400
                        // by 200 gives 7 and the size drops to 8.
                        if (width / height > 6)
                            fontSize = 8;
                    }
                    else if (fontSize < 8)
                    {
                        fontSize = 8;
                    }
                    Font font = new Font("Arial", fontSize);
                    SizeF valueSize = g.MeasureString(sampleText, font);
                    SizeF unitSize = g.MeasureString("(" + ServiceBase<ConfigService>.Provider.SysEnv.Application.WLUnit.ToString() + ")", font);
                    font.Dispose();
                    // Left and bottom margins start at three times the font size and grow to fit a
                    // five-digit sample label plus 7 pixels. Font size 10 gives 30, raised to 47
                    // if the label measures 40 pixels wide.
                    int marginLeft = fontSize * 3;
                    if (marginLeft <= valueSize.Width + 5f)
                        marginLeft = (int)valueSize.Width + 7;
                    int marginBottom = fontSize * 3;
                    if (marginBottom <= valueSize.Height + 5f)
                        marginBottom = (int)valueSize.Height + 7;
                    // Right and top margins make room for the wavelength unit label, measured in
                    // the same font.
                    int marginRight = (int)unitSize.Width + 3;
                    int marginTop = (int)unitSize.Height + 3;
                    int graphWidth = width - (marginLeft + marginRight);
                    int graphHeight = height - (marginBottom + marginTop);

                    DrawParams drawParams = new DrawParams();
                    drawParams.ViewType = ViewType.Spectrum;
                    // GraphicType from the report type selects which waveform is drawn.
                    drawParams.WaveFormType = (WaveformType)stType.GraphicType;
                    drawParams.Coord.X = marginLeft;
                    drawParams.Coord.Y = marginTop;
                    drawParams.FontSize = fontSize;
                    drawParams.Coord.Width = graphWidth;
                    drawParams.Coord.Height = graphHeight;
                    drawParams.LineColor = dataProp.Spectrum.SpectrumLineColor;
                    drawParams.LineStyle = dataProp.Spectrum.SpectrumLineStyle;
                    drawParams.PeakColor = dataProp.Spectrum.SpectrumLineColor;
                    drawParams.BackColor = data.AppSTUserProp.GraphDispSettings.GraphInBkgColor;
                    drawParams.BorderColor = data.AppSTUserProp.GraphDispSettings.AxisColor;
                    drawParams.GridColor = data.AppSTUserProp.GraphDispSettings.GridColor;
                    drawParams.XGridRequirement = data.AppSTUserProp.GraphDispSettings.XAxis;
                    drawParams.YGridRequirement = data.AppSTUserProp.GraphDispSettings.YAxis;
                    // X limits are EndWL as minimum and StartWL as maximum.
                    drawParams.XMin = data.EndWL;
                    drawParams.XMax = data.StartWL;
                    drawParams.YMax = data.MaxIntensity;
                    drawParams.YMin = data.MinIntensity;
                    drawParams.PeakDisplay = true;
                    drawParams.AxisColor = data.AppSTUserProp.GraphDispSettings.AxisColor;
                    // The item draws itself with these parameters; peak markers use the spectrum
                    // line colour.
                    data.DrawGraphST(g, width, height, drawParams, null);
                }
            }
            // Reached after any of the three branches, and in the multi-display application.
            return true;
        }

        /// <summary>
        /// レポート用の表データを取得します。
        /// </summary>
        /// <param name="type">レポートデータ種別</param>
        /// <param name="textArray">表の文字列</param>
        /// <param name="formatArray">表のセル書式</param>
        /// <returns>取得した場合はtrue</returns>
        public override bool GetText(ReportDataTypeBase type, out string[,] textArray, out ReportGridCellFormat[,] formatArray)
        {
            // Any text the base class can produce takes precedence; the two tables below are built
            // only otherwise.
            if (base.GetText(type, out textArray, out formatArray))
                return true;

            // The synthesis table lists the open spectrum entries of the first data item, with one
            // column for names and one for coefficients.
            if (type.TextType.Equals(CommentType.PeakSynthesis))
            {
                //ピーク合成係数の表
                STDataProcProp dataProp = (dataList[0] as DataST).DataProp as STDataProcProp;
                // Open entries are counted first so the array has one row per open entry plus the
                // header row; 3 entries with 2 open give a 2 by 3 array.
                int openCount = 0;
                foreach (SpectrumInfoProp spectrumInfo in dataProp.PeakComp.SpectrumInfo)
                {
                    if (spectrumInfo.Open)
                        openCount++;
                }
                // Arrays are indexed [column, row] throughout GetText.
                textArray = new string[2, openCount + 1];
                textArray[0, 0] = Resource.HeaderData;
                textArray[1, 0] = Resource.HeaderSynthesisCoeff;
                // row advances only for open entries, so closed entries leave no gaps.
                int row = 0;
                for (int i = 0; i < dataProp.PeakComp.SpectrumInfo.Count; i++)
                {
                    SpectrumInfoProp spectrumInfo = dataProp.PeakComp.SpectrumInfo[i];
                    if (spectrumInfo.Open)
                    {
                        row++;
                        textArray[0, row] = spectrumInfo.FileName;
                        textArray[1, row] = spectrumInfo.Coeff;
                    }
                }
                // Column 0 is aligned Near and the other columns Far. The first flag is set for
                // column 0, and the second for column 0 or the header row.
                formatArray = new ReportGridCellFormat[textArray.GetLength(0), textArray.GetLength(1)];
                for (int col = 0; col < textArray.GetLength(0); col++)
                {
                    for (int line = 0; line < textArray.GetLength(1); line++)
                    {
                        formatArray[col, line] = new ReportGridCellFormat(col == 0 ? StringAlignment.Near : StringAlignment.Far, col == 0, col == 0 || line == 0);
                    }
                }
                return true;
            }
            if (type.TextType.Equals(CommentType.CurveFitting))
            {
                //曲線フィッティング結果の表
                STDataProcProp dataProp = (dataList[0] as DataST).DataProp as STDataProcProp;
                // Five columns (name, centre, height, half width, area) and one row per separated
                // peak plus the header.
                textArray = new string[5, dataProp.CurveFitting.SeperationPk.Count + 1];
                for (int line = 0; line < textArray.GetLength(1); line++)
                {
                    if (line == 0)
                    {
                        textArray[0, line] = Resource.HeaderCurveName;
                        // The centre and half-width headers take the environment wavelength unit
                        // as a format argument.
                        textArray[1, line] = string.Format(CultureInfo.InvariantCulture, Resource.HeaderCurveCenter, Wavelength.EnvironmentUnit);
                        textArray[2, line] = Resource.HeaderCurveHigh;
                        textArray[3, line] = string.Format(CultureInfo.InvariantCulture, Resource.HeaderCurveHM, Wavelength.EnvironmentUnit);
                        textArray[4, line] = Resource.HeaderCurveAreaInt;
                    }
                    else
                    {
                        SeperationPeakProp peak = dataProp.CurveFitting.SeperationPk[line - 1];
                        textArray[0, line] = peak.CurveName;
                        // Centres and half widths are stored in Angstrom, and Wavelength formats
                        // them for display.
                        textArray[1, line] = new Wavelength(peak.CurveCentre, WavelengthUnit.Angstrom).ToString();
                        textArray[2, line] = peak.CurveHigh.ToString("F2", CultureInfo.InvariantCulture);
                        textArray[3, line] = new Wavelength(peak.CurveHM, WavelengthUnit.Angstrom).ToString();
                        // CurveAreaInt holds the percentage share computed by MakeFitProfile,
                        // shown with two decimals.
                        textArray[4, line] = peak.CurveAreaInt.ToString("F2", CultureInfo.InvariantCulture);
                    }
                }
                formatArray = new ReportGridCellFormat[textArray.GetLength(0), textArray.GetLength(1)];
                for (int col = 0; col < textArray.GetLength(0); col++)
                {
                    for (int line = 0; line < textArray.GetLength(1); line++)
                    {
                        // Column 0 is aligned Near; header cells of the other columns are centred
                        // and their data cells aligned Far.
                        StringAlignment alignment = col == 0 ? StringAlignment.Near : (line == 0 ? StringAlignment.Center : StringAlignment.Far);
                        formatArray[col, line] = new ReportGridCellFormat(alignment, col == 0, col == 0 || line == 0);
                    }
                }
                return true;
            }
            // No supported table: empty 0 by 0 arrays are returned with false.
            textArray = new string[0, 0];
            formatArray = new ReportGridCellFormat[textArray.GetLength(0), textArray.GetLength(1)];
            return false;
        }

        /// <summary>
        /// レポートデータ種別に一致するかを判定します。
        /// </summary>
        /// <param name="type">レポートデータ種別</param>
        public override bool MatchesType(ReportDataTypeBase type)
        {
            // Only ST report types can match.
            if (type is ReportDataTypeST)
            {
                // The multi-display application matches graphic types only.
                if (isApplicationMulti())
                {
                    if (type.Type == ReportDataType.Graphic)
                        return true;
                }
                else
                {
                    // Text and table types match without a data lookup; graphic types need
                    // FindMatch to find an item.
                    if (type.Type == ReportDataType.Text)
                        return true;
                    if (type.Type == ReportDataType.Table)
                        return true;
                    if (FindMatch(type) != null)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 利用可能なレポートデータ種別を取得します。
        /// </summary>
        /// <param name="baseType">基本のレポートデータ種別</param>
        public override IList<ReportDataTypeBase> GetAvailableTypes(ReportDataTypeBase baseType)
        {
            List<ReportDataTypeBase> types = new List<ReportDataTypeBase>();
            // A single unfiltered type covers the multi-display layout.
            if (isApplicationMulti())
            {
                ReportDataTypeST stType = new ReportDataTypeST();
                baseType.CopyTo(stType);
                stType.Filter = ReportDataTypeST.FilterTypes.All;
                types.Add(stType);
            }
            else
            {
                // Adds one element-filtered type per item. Each is built from the first item's
                // condition and has both the synthesis and separation flags set.
                for (int i = 0; i < Count; i++)
                {
                    ReportDataTypeST stType = new ReportDataTypeST();
                    baseType.CopyTo(stType);
                    stType.Filter = ReportDataTypeST.FilterTypes.Element;
                    stType.FilterElement = GetElement().Value;
                    stType.FilterXRayType = GetXRayType().Value;
                    stType.GraphicDrawSeparation = true;
                    stType.GraphicDrawSynthesis = true;
                    types.Add(stType);
                }
            }
            return types;
        }

        /// <summary>
        /// レポートデータ種別に一致するデータを検索します。
        /// </summary>
        /// <param name="type">レポートデータ種別</param>
        protected override IData FindMatch(ReportDataTypeBase type)
        {
            // The filter fields are read from the type cast to ReportDataTypeST.
            ReportDataTypeST stType = type as ReportDataTypeST;
            int found = -1;
            for (int i = 0; i < Count; i++)
            {
                // Element and X-ray type come from the first item's condition on every pass, so
                // the loop either accepts index 0 or rejects every index.
                if (!stType.Filter.Equals(ReportDataTypeST.FilterTypes.None))
                {
                    if (stType.FilterElement != Element.NONE)
                    {
                        if (GetElement() != stType.FilterElement)
                            continue;
                    }
                    if (stType.FilterXRayType.HasValue)
                    {
                        if (GetXRayType() != stType.FilterXRayType.Value)
                            continue;
                    }
                }
                found = i;
                break;
            }
            if (found == -1)
                return null;
            // Null is returned when no index passes, including when the list is empty.
            return this[found];
        }

        /// <summary>
        /// 計測条件の元素を取得します。
        /// </summary>
        private Element? GetElement()
        {
            // Both lookups read the first X-ray of the first item's measuring condition and return
            // null when the condition has no X-rays.
            CondSTProp cond = (this[0] as DataST).DataFile.Condition as CondSTProp;
            if (cond.XRays.Count > 0)
                return cond.XRays[0].Element;
            return null;
        }

        /// <summary>
        /// 計測条件のＸ線種を取得します。
        /// </summary>
        private XRayType? GetXRayType()
        {
            CondSTProp cond = (this[0] as DataST).DataFile.Condition as CondSTProp;
            if (cond.XRays.Count > 0)
                return cond.XRays[0].XRayType;
            return null;
        }

        #endregion

        #region ユーザー定義処理

        /// <summary>
        /// 保存されているプロパティファイルを読み込み、描画プロパティに設定します。
        /// </summary>
        /// <param name="datafile">データファイル</param>
        /// <param name="path">データファイルパス</param>
        public override void LoadListProps(DataFile datafile, string path)
        {
            base.LoadListProps(datafile, path);
            // The draw settings live in draw.config inside the data folder, the same file
            // SaveListProps writes.
            base.DataListProp.Load(path + @"\draw.config");
            // Every loaded entry is pointed at the current data file; ClearDirty then resets the
            // settings' dirty state after these assignments.
            foreach (STProps.SpectrumDispProp sp in ((STDataListProp)base.DataListProp).MultiDispSettings.SpectrumDisp)
            {
                sp.SpectrumFileName = datafile.FilePath;
            }
            ((STDataListProp)base.DataListProp).MultiDispSettings.ClearDirty();
        }

        /// <summary>
        /// 描画プロパティをXMLファイルで保存します。
        /// </summary>
        /// <param name="datafile">データファイル</param>
        /// <param name="path">データファイルパス</param>
        public override void SaveListProps(DataFile datafile, string path)
        {
            base.SaveListProps(datafile, path);
            // Writes the file that LoadListProps reads back.
            base.DataListProp.SaveAs(path + @"\draw.config");
        }

        /// <summary>
        /// 多点表示用のスペクトラムプロパティを設定します
        /// </summary>
        /// <param name="dataFile"></param>
        public override void OnMeasureEnd(DataFile dataFile)
        {
            // The multi-display entries are built before the base handler runs.
            SetMultiDispSpectrumProp(dataFile);
            base.OnMeasureEnd(dataFile);
        }

        /// <summary>
        /// 多点表示用のスペクトラムプロパティを設定します
        /// </summary>
        private void SetMultiDispSpectrumProp(DataFile dataFile)
        {
            // New entries are appended to the existing SpectrumDisp list.
            MultiDisplaySettingsProp multiDispSettings = ((STDataListProp)base.DataListProp).MultiDispSettings;
            multiDispSettings.Type = true;

            // The reference element is the first X-ray of a copy of the file's condition. Only
            // items whose resolved element equals it get an entry.
            int _count = dataFile.DataList.Count;
            Element _element = Element.NONE;
            XRayType _xrayType = XRayType.NONE;
            int _channel = 0;
            string _crystalName = null;
            string _typeString = null;
            CrystalType _type = CrystalType.NONE;
            string _dataName = string.Empty;
            CondSTProp _cond = new CondSTProp();
            (dataFile.Condition as CondSTProp).CopyTo(_cond);
            Element element = _cond.XRays[0].Element;

            for (int cnt = 0; cnt < _count; cnt++)
            {
                //データプロパティを取得
                DataST _data = dataFile.DataList[cnt] as DataST;
                STDataProcProp _dataProp = new STDataProcProp();
                (_data.DataProp as STDataProcProp).CopyTo(_dataProp);
                _cond = dataFile.DataList[cnt].DataFile.Condition as CondSTProp;
                // Made zero-based because GetMeasureSeqProp uses it as an item of the first
                // measuring sequence; there it is replaced by the X-ray's own channel.
                _channel = _data.Channel - 1;//ここで「-1」

                // When the sequence lookup gives -1, the ref values stay unchanged and keep the
                // previous item's values or the initial NONE and null.
                GetMeasureSeqProp(_data.Sequence, ref _element, ref _xrayType, ref _channel, ref _crystalName, ref _type, ref _dataName, ref _typeString, _cond);
                // Items whose resolved element differs from the reference element get no entry.
                if (_cond != null && element.Equals(_element))
                {
                    string _filepath = _data.DataFile.FilePath.ToString();
                    // The base name is the file name after the last backslash, cut at its first
                    // '.'. It completes DataName and Note.
                    int _lastIndex = _filepath.LastIndexOf("\\");
                    string _fileName = _filepath.Substring(_lastIndex + 1);
                    int _index = _fileName.IndexOf(".");
                    string _baseName = _fileName.Substring(0, _index);
                    SpectrumDispProp _multiProp = new SpectrumDispProp();
                    _multiProp.Sequence = _data.Sequence;
                    // DataName is the element, the X-ray name and the base name separated by
                    // spaces; PeakName leaves out the base name.
                    _multiProp.DataName = _element + " " + _typeString + " " + _baseName;
                    _multiProp.Note = _multiProp.DataName;
                    _multiProp.PeakName = _element + " " + _typeString;
                    _multiProp.Channel = _channel;
                    _multiProp.CrystalName = _crystalName;
                    _multiProp.WavelengthStart = _dataProp.Spectrum.WavelengthStart;
                    _multiProp.WavelengthEnd = _dataProp.Spectrum.WavelengthEnd;
                    _multiProp.SpectrumFileName = _data.DataFile.FilePath;
                    _multiProp.SpectrumFileName = _fileName;

                    _multiProp.Element = _element;
                    _multiProp.XRayType = _xrayType;
                    _multiProp.CrystalType = _type;

                    _multiProp.IntensityFS = _dataProp.Spectrum.IntensityFS;
                    // Every new entry starts with intensity length 1 and background 0.
                    _multiProp.IntensityLength = 1;
                    _multiProp.IntensityBG = 0;

                    _multiProp.SpectrumLineColor = _dataProp.Spectrum.SpectrumLineColor;
                    _multiProp.SpectrumLineStyle = _dataProp.Spectrum.SpectrumLineStyle;
                    _multiProp.StepValue = _dataProp.Spectrum.StepValue;

                    _multiProp.PeakLabelColor = _dataProp.Spectrum.PeakLabelColor;
                    _multiProp.PeakLabelFontSize = _dataProp.Spectrum.PeakLabelFontSize;

                    // dataIndex keeps the item's position in the file's data list, which differs
                    // from the entry's position once items are skipped.
                    _multiProp.dataIndex = cnt;

                    multiDispSettings.SpectrumDisp.Add(_multiProp);
                }
            }
            //先頭10件を多点表示の対象にする
            for (int cnt = 0; cnt < multiDispSettings.SpectrumDisp.Count; cnt++)
            {
                // The loop stops at index 10, so entries after the tenth are not changed here.
                if (cnt >= 10)
                    break;
                multiDispSettings.SpectrumDisp[cnt].Multi = true;
            }
        }

        /// <summary>
        /// 計測条件コンディションから元素、Ｘ線種、Ｘ線名を取得し、チャンネルは計測条件のチャンネルを代入します
        /// </summary>
        /// <param name="seq"></param>
        /// <param name="element"></param>
        /// <param name="xrayType"></param>
        /// <param name="channel"></param>
        /// <param name="crystalName"></param>
        /// <param name="type"></param>
        /// <param name="dataName"></param>
        /// <param name="xrayName"></param>
        /// <param name="condSTProp"></param>
        private static void GetMeasureSeqProp(int seq, ref Element element, ref XRayType xrayType, ref int channel, ref string crystalName, ref CrystalType type, ref string dataName, ref string xrayName, CondSTProp condSTProp)
        {
            // The first measuring sequence maps the channel to an index into XRays; -1 means the
            // channel has no X-ray.
            int index = (int)condSTProp.Sequences[0][(CondMeasureSeqProp.Item)channel];

            // All seven ref values change together, and only when an X-ray is found.
            if (index != -1)
            {
                element = condSTProp.XRays[index].Element;
                xrayType = condSTProp.XRays[index].XRayType;
                channel = condSTProp.XRays[index].Channel;
                crystalName = condSTProp.XRays[index].CrystalName;
                dataName = condSTProp.XRays[index].Element + " " + condSTProp.XRays[index].XRayType;
                type = condSTProp.XRays[index].CrystalType;
                xrayName = condSTProp.XRays[index].XRayName;
            }
        }

        /// <summary>
        /// サムネイル描画
        /// </summary>
        /// <param name="g">グラフィックスデータ</param>
        /// <param name="width">サムネイル幅</param>
        /// <param name="height">サムネイル高さ</param>
        protected override void DrawThumbnail(Graphics g, int width, int height)
        {
            (this[0] as DataST).Draw(g, width, height);
        }

        /// <summary>
        /// 描画プロパティ
        /// </summary>
        /// <param name="width">描画サイズ幅</param>
        /// <param name="height">描画サイズ高さ</param>
        /// <param name="props">描画プロパティ</param>
        public override MemoryStream MakeImage(int width, int height, PropsBase props)
        {
            // Unlike the report MakeImage, this always returns the metafile stream, read before
            // disposal.
            using (var emf = new EnhancedMetafile(width, height))
            {
                emf.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                emf.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                emf.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                Draw(emf.Graphics, width, height, props);
                return emf.MemoryStream;
            }
        }

        /// <summary>
        /// プロパティを取得して、各描画を行います
        /// </summary>
        /// <param name="g">グラフィックデータ</param>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        /// <param name="props">多点表示の描画プロパティ</param>
        public override void Draw(Graphics g, int width, int height, PropsBase props)
        {
            bool _drawSinglePane = true;

            // The incoming settings are kept in MainProps, which the report Draw and serialization
            // use later.
            props.CopyTo(MainProps);
            if (defaultFont != null)
                defaultFont.Dispose();
            // The left pane's font name and height become the working font for both panes.
            defaultFont = new Font(((STMultiDisplaySettingProp)props).MultiDisplayPropLeft.FontName, ((STMultiDisplaySettingProp)props).MultiDisplayPropLeft.DefaultFontHeight);

            Rectangle graphBounds = new Rectangle(0, 0, width, height);
            // PaneMode true draws only the left settings over the whole panel; false splits the
            // panel into two halves.
            switch (MainProps.PaneMode)
            {
                case false:
                    graphBounds = DrawTwoPanes(g, width, height, graphBounds);
                    break;
                case true:
                    if (_drawSinglePane == true) graphBounds = DrawSinglePane(g, width, height, graphBounds);
                    break;
            }
            // The pane's font is released and the default font restored for the other drawings.
            defaultFont.Dispose();
            defaultFont = new Font(DEFAULTFONT, DEFAULTFONTSIZE);
        }

        /// <summary>
        /// 片方の描画処理を行います
        /// </summary>
        private Rectangle DrawSinglePane(Graphics g, int width, int height, Rectangle graphBounds)
        {
            //パネルを塗りつぶし
            g.FillRectangle(new SolidBrush(MainProps.MultiDisplayPropLeft.GraphDisplay.GraphOutBkgColor), new System.Drawing.Rectangle(0, 0, width, height));
            // The whole panel is filled with the left pane's outer background before drawing.
            DrawTargetPane(g, width, height, graphBounds, MainProps.MultiDisplayPropLeft);
            return graphBounds;
        }

        /// <summary>
        /// 左側元素・右側スペクトルの描画処理を行います
        /// </summary>
        private Rectangle DrawTwoPanes(Graphics g, int width, int height, Rectangle graphBounds)
        {
            // Each pane gets half the width: for 1000 pixels the left pane covers X 0 to 499 and
            // the right pane starts at 500.
            graphBounds.Width = width / 2;

            //左側元素の描画処理を行います
            SolidBrush brush = new SolidBrush(MainProps.MultiDisplayPropLeft.GraphDisplay.GraphOutBkgColor);
            g.FillRectangle(brush, new System.Drawing.Rectangle(0, 0, graphBounds.Width, height));
            DrawTargetPane(g, width, height, graphBounds, MainProps.MultiDisplayPropLeft);

            //右側のスペクトルの描画処理を行います
            graphBounds.X += graphBounds.Width;
            // One brush serves both backgrounds and is disposed after the right pane.
            brush.Color = MainProps.MultiDisplayPropRight.GraphDisplay.GraphOutBkgColor;
            g.FillRectangle(brush, new System.Drawing.Rectangle(graphBounds.X, 0, graphBounds.Width, height));
            // DrawTargetPane copies this pane's settings into the shared drawProps before
            // DrawGraph, so the panes must be drawn one after the other.
            DrawTargetPane(g, width, height, graphBounds, MainProps.MultiDisplayPropRight);
            brush.Dispose();

            return graphBounds;
        }

        /// <summary>
        /// 描画ペインをコントロールする
        /// </summary>
        /// <param name="graphics">Graphicsオブジェクト</param>
        /// <param name="panelWidth">パネルの幅</param>
        /// <param name="panelHeight">パネルの高さ</param>
        /// <param name="graphBounds">グラフの表示領域</param>
        /// <param name="multidisplayProp">多重表示の描画プロパティ</param>
        private void DrawTargetPane(Graphics graphics, int panelWidth, int panelHeight, Rectangle graphBounds, MultiDisplaySettingsProp multidisplayProp)
        {
            //描画のプロパティを設定する
            multidisplayProp.CopyTo(drawProps);
            //グラフを描画する
            DrawGraph(graphics, panelWidth, panelHeight, graphBounds);
        }

        /// <summary>
        /// 描画の種類、モードによって座標のリストをセット
        /// </summary>
        private void DrawGraph(Graphics graphics, int panelWidth, int panelHeight, Rectangle graphBounds)
        {
            //グラフの表示領域を決定する
            AnalysisParameterProp _param = drawProps.AnalysisParamProp;

            // In single-pane mode the option box and the analysis parameters take space from the
            // graph bounds before the graph is placed.
            if (_param.SinglePane)
            {
                // The option info sits at the top right, offset by its maximum length plus three
                // font sizes, and is drawn at 80% of the default font height.
                if (drawProps.MultiDisplay.Cond)
                {
                    //スペクトルのオプション情報を作成
                    graphSTOptionInfo.SetOriginWidthHeight(new PointF(graphBounds.Width - drawProps.OptionInfoMaxLength - (int)defaultFont.Size * 3, drawProps.DefaultFontHeight * 2));
                    graphSTOptionInfo.SetDefaultFont(drawProps.FontName, (float)(drawProps.DefaultFontHeight * 0.8));
                    graphSTOptionInfo.SetProps(drawProps);
                    graphSTOptionInfo.Draw(graphics, panelWidth, panelHeight);
                    // The graph loses the option width plus two font sizes: 500 pixels with a
                    // 120-pixel option box and a 9-point font leave 362.
                    graphBounds.Width = graphBounds.Width - drawProps.OptionInfoMaxLength - (int)defaultFont.Size * 2;
                }

                // Any enabled analysis value reserves a block under the graph. The block is placed
                // here and drawn at the end of DrawGraph.
                if (_param.HalfLeftWidth || _param.HalfRightWidth || _param.NonSymmetricIndex || _param.PeakIntensity || _param.PeakInterval || _param.PeakWidth)
                {
                    //スペクトルの解析パラメーター情報を作成
                    int _paramsWidth = 0;
                    int _paramsHeight = 0;

                    graphSTAnalysisParams.SetDefaultFont(drawProps.FontName, drawProps.DefaultFontHeight);
                    graphSTAnalysisParams.SetProps(drawProps);
                    graphSTAnalysisParams.GetSize(ref _paramsWidth, ref _paramsHeight);
                    // One font height is added as spacing.
                    _paramsHeight += defaultFont.Height;
                    // The block starts 70 pixels from the left and 10 pixels above the bottom of
                    // the bounds.
                    graphSTAnalysisParams.SetOriginWidthHeight(new PointF(70, graphBounds.Height - _paramsHeight - 10), _paramsWidth, _paramsHeight);
                    // The graph shrinks by the block's height so the two do not overlap.
                    graphBounds.Height -= _paramsHeight;
                }
            }
            else
            {
                // 3D overlap is drawn only in single-pane mode; here the flag is switched off on
                // the working copy.
                if (drawProps.MultiDisplay.Type == WaveDisplayType.Overlap && drawProps.MultiDisplay.ThreeD)
                    drawProps.MultiDisplay.ThreeD = false;
            }

            if (drawProps.MultiDisplay.Type == WaveDisplayType.Overlap)
            {
                // 3D overlap hides both axes; multi-scale overlap hides only the Y axis.
                if (drawProps.MultiDisplay.ThreeD)
                {
                    //波形重ねあわせ3D表示の場合
                    drawProps.GraphDisplay.XAxis = false;
                    drawProps.GraphDisplay.YAxis = false;
                }
                else
                {
                    //波形重ねあわせマルチ表示の場合
                    if (drawProps.MultiDisplay.MultiScale == MultiDisplayScales.multiScale)
                        drawProps.GraphDisplay.YAxis = false;
                }
            }
            //データ名の表示
            if (drawProps.Type)
            {
                // The data name is drawn at the top of the pane's area, above the graph.
                DisplayDataName(graphics, defaultFont, graphBounds.X, 0);
            }

            // Each pane uses exactly one renderer; an overlap mode with no matching MultiScale
            // value draws nothing.
            switch (drawProps.MultiDisplay.Type)
            {
                //波形の重ね合わせ表示の場合
                case WaveDisplayType.Overlap:
                    //波形の重ね合わせ表示の場合（3D）
                    if (drawProps.MultiDisplay.ThreeD)
                    {
                        // Each renderer gets the adjusted bounds, the whole data list, the pane
                        // settings and a DrawParams that carries only the font size and name.
                        graphSTOverlap3D.SetOriginWidthHeight(new PointF(graphBounds.X, graphBounds.Y), graphBounds.Width, graphBounds.Height);
                        graphSTOverlap3D.SetDataList(dataList);
                        DrawParams _drawParams = new Calvetix.XB.Epma.Props.DrawParams();
                        _drawParams.FontSize = drawProps.DefaultFontHeight;
                        _drawParams.DefaultFontName = drawProps.FontName;
                        graphSTOverlap3D.SetDrawprops(_drawParams, drawProps);
                        graphSTOverlap3D.Draw(graphics, panelWidth, panelHeight);
                    }
                    //波形の重ね合わせ表示の場合（マルチ）
                    else if (drawProps.MultiDisplay.MultiScale == MultiDisplayScales.multiScale)
                    {
                        graphSTOverlapMultiScale.SetOriginWidthHeight(new PointF(graphBounds.X, graphBounds.Y), graphBounds.Width, graphBounds.Height);
                        graphSTOverlapMultiScale.SetDataList(dataList);
                        DrawParams _drawParams = new Calvetix.XB.Epma.Props.DrawParams();
                        _drawParams.FontSize = drawProps.DefaultFontHeight;
                        _drawParams.DefaultFontName = drawProps.FontName;
                        graphSTOverlapMultiScale.SetDrawprops(_drawParams, drawProps);
                        graphSTOverlapMultiScale.Draw(graphics, panelWidth, panelHeight);
                    }
                    //波形の重ね合わせ表示の場合（シングル）
                    else if (drawProps.MultiDisplay.MultiScale == MultiDisplayScales.singleScale)
                    {
                        graphSTOverlapSingleScale.SetOriginWidthHeight(new PointF(graphBounds.X, graphBounds.Y), graphBounds.Width, graphBounds.Height);
                        graphSTOverlapSingleScale.SetDataList(dataList);
                        DrawParams _drawParams = new Calvetix.XB.Epma.Props.DrawParams();
                        _drawParams.FontSize = drawProps.DefaultFontHeight;
                        _drawParams.DefaultFontName = drawProps.FontName;
                        graphSTOverlapSingleScale.SetDrawprops(_drawParams, drawProps);
                        graphSTOverlapSingleScale.Draw(graphics, panelWidth, panelHeight);
                    }
                    //波形の重ね合わせ表示の場合（スタンダード）
                    else if (drawProps.MultiDisplay.MultiScale == MultiDisplayScales.standardScale)
                    {
                        graphSTOverlapStandardScale.SetOriginWidthHeight(new PointF(graphBounds.X, graphBounds.Y), graphBounds.Width, graphBounds.Height);
                        graphSTOverlapStandardScale.SetDataList(dataList);
                        DrawParams _drawParams = new Calvetix.XB.Epma.Props.DrawParams();
                        _drawParams.FontSize = drawProps.DefaultFontHeight;
                        _drawParams.DefaultFontName = drawProps.FontName;
                        graphSTOverlapStandardScale.SetDrawprops(_drawParams, drawProps);
                        graphSTOverlapStandardScale.Draw(graphics, panelWidth, panelHeight);
                    }
                    break;
                //波形の並べ表示の場合
                case WaveDisplayType.Tile:
                    //波形の並べ表示の場合（X軸共通）
                    if (drawProps.MultiDisplay.CommonXAxis)
                    {
                        // CommonXAxis selects the tiled layout with a shared X axis; otherwise
                        // GraphSTTileNormal draws the tiles.
                        graphSTTileCommonX.SetOriginWidthHeight(new PointF(graphBounds.X, graphBounds.Y), graphBounds.Width, graphBounds.Height);
                        graphSTTileCommonX.SetDataList(dataList);
                        DrawParams _drawParams = new Calvetix.XB.Epma.Props.DrawParams();
                        _drawParams.FontSize = drawProps.DefaultFontHeight;
                        _drawParams.DefaultFontName = drawProps.FontName;
                        graphSTTileCommonX.SetDrawprops(_drawParams, drawProps);
                        graphSTTileCommonX.Draw(graphics, panelWidth, panelHeight);
                    }
                    //波形の並べ表示の場合（通常）
                    else
                    {
                        graphSTTileNormal.SetOriginWidthHeight(new PointF(graphBounds.X, graphBounds.Y), graphBounds.Width, graphBounds.Height);
                        graphSTTileNormal.SetDataList(dataList);
                        DrawParams _drawParams = new Calvetix.XB.Epma.Props.DrawParams();
                        _drawParams.FontSize = drawProps.DefaultFontHeight;
                        _drawParams.DefaultFontName = drawProps.FontName;
                        graphSTTileNormal.SetDrawprops(_drawParams, drawProps);
                        graphSTTileNormal.Draw(graphics, panelWidth, panelHeight);
                    }
                    break;
            }
            // The analysis block is drawn last, after the graph, at the position set earlier.
            _param = drawProps.AnalysisParamProp;
            if (_param.SinglePane)
            {
                if (_param.PeakWidth || _param.HalfLeftWidth || _param.HalfRightWidth || _param.NonSymmetricIndex || _param.PeakIntensity || _param.PeakInterval)
                {
                    graphSTAnalysisParams.Draw(graphics);
                }
            }
        }

        /// <summary>
        /// 複数点表示するスペクトルのデータ名を表示する。
        /// </summary>
        /// <param name="graphics">Graphics</param>
        /// <param name="strFont">記述に使うフォント</param>
        /// <param name="graphLocX">グラフ用のエリアのX座標</param>
        /// <param name="graphLocY">グラフ用のエリアのY座標</param>
        private void DisplayDataName(Graphics graphics, Font strFont, int graphLocX, int graphLocY)
        {
            // The text starts right of the intensity labels: graph X plus MaxIntLength plus four
            // font sizes.
            Point _point = new Point(graphLocX + drawProps.MaxIntLength + (int)((strFont.Size) * 4),
                                     graphLocY);
            for (int i = 0; i < drawProps.SpectrumDisp.Count; i++)
            {
                // Only the first entry flagged Multi is named; the loop stops after drawing it.
                if (drawProps.SpectrumDisp[i].Multi)
                {
                    string _value = Resource.DataName;
                    _value += drawProps.SpectrumDisp[i].Element.ToString();
                    graphics.DrawString(_value, strFont, new SolidBrush(Color.Black), _point);
                    break;
                }
            }
        }
        #endregion

        #region 曲線フィッティング

        /// <summary>
        /// Renders the curve-fitting view into an enhanced metafile and returns its stream, read
        /// before disposal.
        /// </summary>
        public MemoryStream MakeFittingImage(int width, int height, CurveProp props)
        {
            using (var emf = new EnhancedMetafile(width, height))
            {
                emf.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                emf.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                emf.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                Draw(emf.Graphics, width, height, props);
                return emf.MemoryStream;
            }
        }

        /// <summary>
        /// 曲線フィッティングの描画・データの演算を行います。
        /// </summary>
        /// <param name="g">グラフィックデータ</param>
        /// <param name="width">描画サイズ幅</param>
        /// <param name="height">描画サイズ高さ</param>
        /// <param name="props">曲線フィッティングのプロパティー</param>
        public void Draw(Graphics g, int width, int height, CurveProp props)
        {
            //曲線フィッティングのプロパティを取得
            props.CopyTo(_curveProp);
            //各描画オブジェクトの設定
            DrawGraphST _drawGraphST;
            // All curves of the upper graph are collected here and drawn together after the lower
            // graph.
            DrawGraphSTList _drawGraphSTList = new DrawGraphSTList();
            // Colours and grid choices come from the user configuration for this analyzer.
            AppSTUserConfigProp _usrConfigProps = UserService.LoadAppConfig(AnalyzerType.STEPXDispersePreProcess) as AppSTUserConfigProp;
            DrawLabel _drawLabel = new DrawLabel();
            DrawLabel _drawLabel2nd = new DrawLabel();
            //描画エリアを決定する
            //グラフを描画するエリアの左上座標(X,Y)
            graphLocX = (int)Math.Round(width * 0.08, 1);
            // Margins are 8% of the width and 12% of the height. An 800 by 600 image gives X 64, Y
            // 72 and a 672-wide graph; with one item each graph is (600 - 144) / 2 = 228 high.
            graphLocY = (int)Math.Round(height * 0.12, 1);
            //グラフの高さ（微分波形のグラフを差し引いた）
            graphheight = (height - graphLocY * 2) / (dataList.Count + 1);
            //グラフの幅
            graphwidth = width - graphLocX * 2;
            List<string> labels = null;
            List<Color> colors = null;
            // The first _fixedCurveCount entries of CurveInfo are fixed curves (the measured
            // spectrum and the fitted sum); separated peak j is described by
            // CurveInfo[j + _fixedCurveCount]. Example: 2 fixed entries and 3 peaks give 5 entries
            // and peak 0 uses CurveInfo[2].
            int _fixedCurveCount = _curveProp.CurveInfo.Count - _curveProp.SeperationPk.Count;
            //グラフの描画
            if (dataList.Count > 0)
            {
                //測定データX値の配列を全体描画領域分格納
                double[] wavelength = new double[(dataList[0] as DataST).GetWavelengthArray().Length];
                (dataList[0] as DataST).GetWavelengthArray().CopyTo(wavelength, 0);
                //波長の単位
                int _unitRate = 1;
                // Data wavelengths are in Angstrom; they are divided by 10 when the environment
                // unit is nanometre, and peak positions and limits below get the same factor.
                if (ServiceBase<ConfigService>.Provider.SysEnv.Application.WLUnit == WavelengthUnit.Nanometer)
                    _unitRate = 10;
                for (int _index = 0; _index < wavelength.Length; _index++)
                    wavelength[_index] = wavelength[_index] / _unitRate;
                // StrtWL is the upper X limit and EndWL the lower one.
                double _maxWL = _curveProp.CurvSpectrumDisp.StrtWL;
                double _minWL = _curveProp.CurvSpectrumDisp.EndWL;
                _maxWL = _maxWL / _unitRate;
                _minWL = _minWL / _unitRate;

                //全体グラフの設定
                _drawGraphST = new DrawGraphST();
                _drawGraphST.SetOriginWidthHeight(new PointF(graphLocX, graphLocY), graphwidth, graphheight);
                //測定データY値の配列
                if (dSourceInt == null || dSourceInt.Length == 0)
                {
                    // Raw intensities are used when CalcWaveForm has not filled dSourceInt.
                    dSourceInt = (dataList[0] as DataST).GetIntensityArray(WaveformType.RawData, "");
                }
                // The graph receives a copy of dSourceInt.
                double[] intensity = new double[dSourceInt.Length];
                dSourceInt.CopyTo(intensity, 0);
                _drawGraphST.SetXValuesXminXmax(wavelength, _minWL, _maxWL);
                _drawGraphST.SetYValuesYminYmax(intensity, _curveProp.CurvSpectrumDisp.MinIntensity, _curveProp.CurvSpectrumDisp.MaxIntensity);
                _drawGraphST.SetBackgrounColor(_usrConfigProps.STGraphDisp.GraphInBkgColor);
                _drawGraphST.SetBorderColor(_usrConfigProps.STGraphDisp.AxisColor);
                SolidBrush _brush = new SolidBrush(_usrConfigProps.STGraphDisp.GraphOutBkgColor);
                // The whole image is filled with the outer background before any graph is drawn.
                g.FillRectangle(_brush, 0, 0, width, height);
                _brush.Dispose();
                _drawGraphST.SetYGridColor(_usrConfigProps.STGraphDisp.GridColor);
                _drawGraphST.SetAxisColor(_usrConfigProps.STGraphDisp.AxisColor);
                _drawGraphST.SetXGridColor(_usrConfigProps.STGraphDisp.GridColor);
                // The upper graph hides wavelength values; the lower graph shows them.
                _drawGraphST.SetXValueDisplay(Required.False);
                if (_usrConfigProps.STGraphDisp.XAxis)
                    _drawGraphST.SetXGridLines(Required.True);
                else
                    _drawGraphST.SetXGridLines(Required.False);
                if (_usrConfigProps.STGraphDisp.YAxis)
                    _drawGraphST.SetYGridLines(Required.True);
                else
                    _drawGraphST.SetYGridLines(Required.False);

                _drawLabel.SetOrigin(new PointF(graphLocX, graphLocY), graphwidth, graphheight);
                _drawLabel.SetAlignment(Alignment.BottomLeft);
                _drawLabel.SetDirection(Direction.Horizontal);
                _drawLabel.SetBorderRequest(Required.True);
                _drawLabel.SetLineRequest(Required.True);

                labels = new List<string>();
                colors = new List<Color>();
                // The legend lists every CurveInfo entry, open or not, in list order.
                for (int j = 0; j < _curveProp.CurveInfo.Count; j++)
                {
                    labels.Add(_curveProp.CurveInfo[j].CurvePath);
                    colors.Add(_curveProp.CurveInfo[j].CurveColor);
                }
                _drawLabel.SetLabel(labels, colors, Alignment.BottomLeft, Direction.Horizontal);
                // The measured spectrum and its peak markers use the colour of CurveInfo[0].
                _drawGraphST.SetDataLineColor(_curveProp.CurveInfo[0].CurveColor);

                //ピークラベルの設定
                int _size = _curveProp.CurvePeakInfo.Count;
                // Peak labels come from the peak info copied into the settings; an empty or
                // missing name gives an empty label.
                string[] peakLabel = new string[_size];
                double[] px = new double[_size];
                double[] py = new double[_size];
                Direction _dir = Direction.Horizontal;
                for (int j = 0; j < _curveProp.CurvePeakInfo.Count; j++)
                {
                    string _value = _curveProp.CurvePeakInfo[j].PeakName;
                    if (String.IsNullOrEmpty(_value))
                    {
                        peakLabel[j] = "";
                    }
                    else
                    {
                        peakLabel[j] = _value;
                    }
                    // Without CurveXray the label is cut at its first space, keeping only the
                    // first word: 'Fe Ka' becomes 'Fe'.
                    if (!_curveProp.CurveXray)
                    {
                        int spaceIndex = peakLabel[j].IndexOf(" ");
                        if (spaceIndex != -1)
                            peakLabel[j] = peakLabel[j].Substring(0, spaceIndex);
                    }
                    // One vertical flag turns every label vertical.
                    if (_curveProp.CurveVertical)
                        _dir = Direction.Vertical;
                    // Peak wavelengths get the same unit factor as the X values.
                    px[j] = _curveProp.CurvePeakInfo[j].PeakWL;
                    px[j] /= _unitRate;

                    py[j] = _curveProp.CurvePeakInfo[j].PkIntensity;
                }
                _drawGraphST.SetPeaks(peakLabel, px, py, _dir, _curveProp.CurveInfo[0].CurveColor);

                _drawGraphSTList.Add(_drawGraphST);
                //曲線分割のグラフのプロパティを取得
                for (int j = 0; j < _curveProp.SeperationPk.Count; j++)
                {
                    // Closed peaks are skipped.
                    if (_curveProp.CurveInfo[j + _fixedCurveCount].CurveOpen)
                    {
                        _drawGraphST = new DrawGraphST();
                        _drawGraphST.SetOriginWidthHeight(new PointF(graphLocX, graphLocY), graphwidth, graphheight);
                        // Peaks whose curves MakeFitProfile has not built yet are skipped as well.
                        if ((j < dCurveWL.Count) && (j < dCurveInt.Count))
                        {
                            wavelength = new double[dCurveWL[j].Length];
                            dCurveWL[j].CopyTo(wavelength, 0);
                            for (int _index = 0; _index < wavelength.Length; _index++)
                                wavelength[_index] = wavelength[_index] / _unitRate;
                            _drawGraphST.SetXValuesXminXmax(wavelength, _minWL, _maxWL);
                            _drawGraphST.SetYValuesYminYmax(dCurveInt[j], _curveProp.CurvSpectrumDisp.MinIntensity, _curveProp.CurvSpectrumDisp.MaxIntensity);
                            _drawGraphST.SetDataLineColor(_curveProp.CurveInfo[j + _fixedCurveCount].CurveColor);
                            _drawGraphSTList.Add(_drawGraphST);
                        }
                    }
                }
                // The fitted sum is drawn only once MakeFitProfile has built it; ReCalcCurveFit
                // with no peaks clears it.
                if (dFeedingInt != null)
                {
                    _drawGraphST = new DrawGraphST();
                    _drawGraphST.SetOriginWidthHeight(new PointF(graphLocX, graphLocY), graphwidth, graphheight);
                    _drawGraphST.SetXValuesXminXmax(wavelength, _minWL, _maxWL);
                    _drawGraphST.SetYValuesYminYmax(dFeedingInt, _curveProp.CurvSpectrumDisp.MinIntensity, _curveProp.CurvSpectrumDisp.MaxIntensity);
                    _drawGraphST.SetDataLineColor(_curveProp.CurveInfo[1].CurveColor);//フィッティング曲線の重合波の色
                    _drawGraphSTList.Add(_drawGraphST);
                }
                //描画用微分波形・演算波形のＹ値の最小最大を再設定
                if (_curveProp.DiffCurve && dRemain != null)
                    SetIntesityScale(dRemain);
                // The lower graph's range comes from the array it shows: the residual when
                // DiffCurve is set, the second derivative otherwise.
                if (!_curveProp.DiffCurve && dDifferential != null)
                    SetIntesityScale(dDifferential);

                //残差波形・微分波形のグラフの設定
                _drawGraphST = new DrawGraphST();
                // The lower graph sits directly below the upper one, with the same width and
                // height.
                _drawGraphST.SetOriginWidthHeight(new PointF(graphLocX, graphLocY + graphheight), graphwidth, graphheight);
                _drawGraphST.SetXValuesXminXmax(wavelength, _minWL, _maxWL);
                // Equal limits would give a zero-height range, so the top is raised by 1.1.
                if (minInt == maxInt) maxInt = minInt + 1.1;

                // DiffCurve chooses the residual; otherwise the second derivative is shown.
                if (_curveProp.DiffCurve && dRemain != null)
                    _drawGraphST.SetYValuesYminYmax(dRemain, minInt, maxInt);
                else if (!_curveProp.DiffCurve && dDifferential != null)
                    _drawGraphST.SetYValuesYminYmax(dDifferential, minInt, maxInt);
                else
                {
                    // With no array to draw, only the range is set.
                    _drawGraphST.SetYMax(maxInt);
                    _drawGraphST.SetYMin(minInt);
                }

                _drawGraphST.SetBackgrounColor(_usrConfigProps.STGraphDisp.GraphInBkgColor);
                _drawGraphST.SetBorderColor(_usrConfigProps.STGraphDisp.AxisColor);
                SolidBrush outerBrush = new SolidBrush(_usrConfigProps.STGraphDisp.GraphOutBkgColor);
                // The outer background is filled again; nothing has been drawn on the image since
                // the first fill.
                g.FillRectangle(outerBrush, 0, 0, width, height);
                _drawGraphST.SetYGridColor(_usrConfigProps.STGraphDisp.GridColor);
                _drawGraphST.SetAxisColor(_usrConfigProps.STGraphDisp.AxisColor);
                _drawGraphST.SetXGridColor(_usrConfigProps.STGraphDisp.GridColor);
                _drawGraphST.SetXValueDisplay(Required.True);
                if (_usrConfigProps.STGraphDisp.XAxis)
                    _drawGraphST.SetXGridLines(Required.True);
                else
                    _drawGraphST.SetXGridLines(Required.False);
                if (_usrConfigProps.STGraphDisp.YAxis)
                    _drawGraphST.SetYGridLines(Required.True);
                else
                    _drawGraphST.SetYGridLines(Required.False);

                _drawLabel2nd.SetOrigin(new PointF(graphLocX, graphLocY + graphheight), graphwidth, graphheight);
                _drawLabel2nd.SetAlignment(Alignment.BottomLeft);
                _drawLabel2nd.SetDirection(Direction.Horizontal);
                _drawLabel2nd.SetLineRequest(Required.True);
                _drawLabel2nd.SetBorderRequest(Required.True);

                labels = new List<string>();
                colors = new List<Color>();

                // The label shows the summed absolute residual with two decimals.
                labels.Add(Resource.SurfaceIntencity + dRemainAreaInt.ToString("F2", CultureInfo.InvariantCulture));
                colors.Add(_curveProp.CurveInfo[0].CurveColor);
                _drawLabel2nd.SetLabel(labels, colors, Alignment.BottomLeft, Direction.Horizontal);
                _drawGraphST.SetDataLineColor(_curveProp.CurveInfo[0].CurveColor);//差分波形の色
                // The lower graph is drawn now; the upper graphs follow.
                _drawGraphST.Draw(g, width, height);
            }
            //処理データ
            _drawGraphSTList.Draw(g, width, height);

            //各ピークの頂点位置補正
            handleCentre.Clear();
            // Handle rectangles are rebuilt on each draw, one set per open peak.
            handleLHM.Clear();
            handleRHM.Clear();
            for (int j = 0; j < _curveProp.SeperationPk.Count; j++)
            {
                if (_curveProp.CurveInfo[j + _fixedCurveCount].CurveOpen)
                {
                    // Depends on dCurveWL and dCurveInt holding curve j; MakeFitProfile fills them
                    // for every peak.
                    DrawHandle(g, dCurveWL[j], dCurveInt[j], j);
                }
            }
            // Legends are drawn after the curves and handles, so they paint over them.
            _drawLabel.Draw(g, width, height);
            _drawLabel2nd.Draw(g, width, height);

            //左に縦軸
            _drawLabel = new DrawLabel();
            // A counts label goes at the left middle of the upper graph.
            _drawLabel.SetOrigin(new PointF(graphLocX, graphLocY), graphwidth, graphheight);
            _drawLabel.SetAlignment(Alignment.MiddleLeft);
            _drawLabel.SetDirection(Direction.Horizontal);
            _drawLabel.SetLineRequest(Required.False);
            _drawLabel.SetBorderRequest(Required.False);

            labels = new List<string>();
            colors = new List<Color>();
            labels.Add("(counts)");
            colors.Add(_usrConfigProps.STGraphDisp.AxisColor);
            _drawLabel.SetLabel(labels, colors, Alignment.MiddleLeft, Direction.Horizontal);
            _drawLabel.Draw(g, width, height);

            //下に横軸
            _drawLabel = new DrawLabel();
            // The wavelength unit label goes at the bottom right of the lower graph.
            _drawLabel.SetOrigin(new PointF(graphLocX, graphLocY + graphheight), graphwidth, graphheight);
            _drawLabel.SetAlignment(Alignment.BottomRight);
            _drawLabel.SetDirection(Direction.Horizontal);
            _drawLabel.SetLineRequest(Required.False);
            _drawLabel.SetBorderRequest(Required.False);

            labels = new List<string>();
            colors = new List<Color>();
            labels.Add("(" + ServiceBase<ConfigService>.Provider.SysEnv.Application.WLUnit.ToString() + ")");
            colors.Add(_usrConfigProps.STGraphDisp.AxisColor);
            _drawLabel.SetLabel(labels, colors, Alignment.BottomRight, Direction.Horizontal);
            _drawLabel.Draw(g, width, height);
        }

        /// <summary>
        /// 強度Scale
        /// </summary>
        /// <param name="intensity">強度の配列</param>
        private void SetIntesityScale(double[] intensity)
        {
            // A sorted copy gives the minimum and maximum; the array must hold at least one value.
            List<double> iList = new List<double>(intensity.Length);
            iList.AddRange(intensity);
            iList.Sort();

            maxInt = iList[iList.Count - 1];
            minInt = iList[0];
        }

        /// <summary>
        /// 曲線の分割を行います。
        /// </summary>
        /// <returns></returns>
        public bool CalcCurveFit(CurveProp props)
        {
            //曲線フィッティングのプロパティを取得
            props.CopyTo(_curveProp);

            // With no separated peaks nothing is fitted, the fit arrays are left unchanged and
            // false is returned.
            int size = _curveProp.SeperationPk.Count;
            if (size <= 0) return false;
            CurveFittingLib cfl = new CurveFittingLib();
            // Fitting runs on dSourceInt, so CalcWaveForm or the fallback in Draw must have set
            // it; the wavelengths come from the first item.
            cfl.SetProfileData(dSourceInt.Length, (dataList[0] as DataST).GetWavelengthArray(), dSourceInt);
            // The fit range comes from the background wavelengths in the waveform settings.
            cfl.SetCondition((dataList[0] as DataST).GetWavelengthArray().Length, _curveProp.CurvWaveFormProcess.WaveLenBGPlus, _curveProp.CurvWaveFormProcess.WaveLenBGMinus);
            // The curves are built from the current SeperationPk settings.
            CurveFittingLib.Curve[] peaks = GetSeperationPkCurve();
            // Fitting starts with a Gaussian ratio of 0, or 0.5 for pseudo-Voigt peaks, replacing
            // the stored CurveGRatio.
            for (int i = 0; i < size; i++)
            {
                peaks[i].gratio = 0;
                if (peaks[i].type == CurveFittingLib.Curve.Type.PseudoVoigt)
                    peaks[i].gratio = 0.5;
            }
            cfl.SetPeakPoints(size, peaks);
            // On success the fitted values replace the stored peak parameters; on failure those
            // parameters stay as they were.
            if (cfl.Calculation())
            {
                cfl.GetPeakPoints(ref size, ref peaks);
                dFeedingInt = new double[dSourceInt.Length];
                for (int _index = 0; _index < dSourceInt.Length; _index++)
                    dFeedingInt[_index] = 0;
                for (int i = 0; i < size; ++i)
                {
                    _curveProp.SeperationPk[i].CurveCentre = peaks[i].center;
                    _curveProp.SeperationPk[i].CurveHigh = peaks[i].high;
                    // Half widths are stored as half of the fitted full widths, and
                    // GetSeperationPkCurve doubles them back.
                    if (peaks[i].type != CurveFittingLib.Curve.Type.PseudoVoigt)
                    {
                        _curveProp.SeperationPk[i].CurveHM = peaks[i].fwhm;
                        _curveProp.SeperationPk[i].CurveLHM = peaks[i].fwhm / 2.0;
                        _curveProp.SeperationPk[i].CurveRHM = peaks[i].fwhm / 2.0;
                    }
                    else
                    {
                        // Pseudo-Voigt example: left 0.04 and right 0.06 give CurveHM 0.05,
                        // CurveLHM 0.02 and CurveRHM 0.03.
                        _curveProp.SeperationPk[i].CurveHM = (peaks[i].left_fwhm + peaks[i].right_fwhm) / 2.0;
                        _curveProp.SeperationPk[i].CurveLHM = peaks[i].left_fwhm / 2.0;
                        _curveProp.SeperationPk[i].CurveRHM = peaks[i].right_fwhm / 2.0;
                        _curveProp.SeperationPk[i].CurveGRatio = peaks[i].gratio;
                    }
                }
                // The curves are rebuilt on success and on failure, so the drawing matches the
                // current parameters either way.
                MakeFitProfile();
            }
            else
            {
                MakeFitProfile();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 曲線の情報を取得します
        /// </summary>
        /// <returns></returns>
        public PropsList<SeperationPeakProp> GetCurveInfo()
        {
            // Returns the private copy's peak list, which holds the centres, widths and area
            // percentages of the last fit or profile.
            return _curveProp.SeperationPk;
        }

        /// <summary>
        /// ピークパラメーターの再計算を行います。
        /// </summary>
        /// <returns></returns>
        public bool ReCalcCurveFit(CurveProp curveProp)
        {
            // Unlike CalcCurveFit, this runs no fitting; the curves are rebuilt from the
            // parameters as given.
            curveProp.CopyTo(_curveProp);

            int size = _curveProp.SeperationPk.Count;
            // Clearing dFeedingInt makes Draw skip the fitted-sum curve.
            if (size <= 0)
            {
                dFeedingInt = null;
                return false;
            }
            MakeFitProfile();
            return true;
        }

        /// <summary>
        /// 曲線を生成します。
        /// </summary>
        private void MakeFitProfile()
        {
            int size = _curveProp.SeperationPk.Count;
            CurveFittingLib cfl = new CurveFittingLib();
            // The library receives the raw intensities of the first item, not dSourceInt.
            cfl.SetProfileData((dataList[0] as DataST).GetWavelengthArray().Length, (dataList[0] as DataST).GetWavelengthArray(), (dataList[0] as DataST).GetIntensityArray(WaveformType.RawData, ""));
            // The range runs from the first to the last wavelength of the item.
            cfl.SetCondition((dataList[0] as DataST).GetWavelengthArray().Length, (dataList[0] as DataST).GetWaveLength(0), (dataList[0] as DataST).GetWaveLength((dataList[0] as DataST).GetWavelengthArray().Length - 1));
            CurveFittingLib.Curve[] peaks = GetSeperationPkCurve();
            cfl.SetPeakPoints(size, peaks);
            // The fitted sum starts at zero, with one value per raw point.
            dFeedingInt = new double[(dataList[0] as DataST).GetIntensityArray(WaveformType.RawData, "").Length];
            for (int _index = 0; _index < (dataList[0] as DataST).GetIntensityArray(WaveformType.RawData, "").Length; _index++)
                dFeedingInt[_index] = 0;
            double totalArea = 0;
            // Same offset as in Draw: CurveInfo holds the fixed curves first, so separated peak i
            // maps to CurveInfo[i + _fixedCurveCount].
            int _fixedCurveCount = _curveProp.CurveInfo.Count - _curveProp.SeperationPk.Count;
            // The curve lists are rebuilt from scratch with one entry per peak, open or not.
            dCurveWL.Clear();
            dCurveInt.Clear();
            for (int i = 0; i < size; ++i)//線形分解用波形分割
            {
                // Area starts at 0, and closed peaks keep 0.
                _curveProp.SeperationPk[i].CurveAreaInt = 0;
                double[] x = new double[(dataList[0] as DataST).GetWavelengthArray().Length];
                double[] y = new double[(dataList[0] as DataST).GetIntensityArray(WaveformType.RawData, "").Length];
                (dataList[0] as DataST).GetWavelengthArray().CopyTo(x, 0);
                (dataList[0] as DataST).GetIntensityArray(WaveformType.RawData, "").CopyTo(y, 0);
                // GetCurve receives copies of the wavelength and intensity arrays and writes the
                // peak's curve into them.
                cfl.GetCurve(i, peaks[i], ref x, ref y);
                dCurveWL.Add(x);
                dCurveInt.Add(y);
                // Only open peaks add to the fitted sum and to the total area.
                if (_curveProp.CurveInfo[i + _fixedCurveCount].CurveOpen)
                {
                    for (int _index = 0; _index < (dataList[0] as DataST).GetIntensityArray(WaveformType.RawData, "").Length; _index++)
                    {
                        dFeedingInt[_index] += dCurveInt[i][_index];
                        _curveProp.SeperationPk[i].CurveAreaInt += dCurveInt[i][_index];
                    }
                    totalArea += _curveProp.SeperationPk[i].CurveAreaInt;
                }
            }
            // Areas become percentages of the total over open peaks: areas 30 and 10 give 75 and
            // 25, and a zero total gives 0.
            for (int i = 0; i < size; ++i)
            {
                if (_curveProp.CurveInfo[i + _fixedCurveCount].CurveOpen)
                {
                    if (totalArea == 0)
                        _curveProp.SeperationPk[i].CurveAreaInt = 0;
                    else
                        _curveProp.SeperationPk[i].CurveAreaInt /= totalArea;
                    _curveProp.SeperationPk[i].CurveAreaInt *= 100;
                }
            }
            // dFeedingInt has just been created, so the residual and derivative are always
            // refreshed here.
            if (dFeedingInt != null)
            {
                SelectDiffCurve();
            }
        }

        /// <summary>
        /// 波形処理を行います
        /// </summary>
        /// <returns></returns>
        public bool CalcWaveForm(CurveProp curveProp)
        {
            // The clamps below change local values only; the stored settings keep theirs.
            curveProp.CopyTo(_curveProp);
            if (_curveProp.CurvWaveFormProcess.Smoothing)
            {
                int _point = _curveProp.CurvWaveFormProcess.Points;
                int _count = _curveProp.CurvWaveFormProcess.Counts;
                int _degree = _curveProp.CurvWaveFormProcess.Degree;
                // Smoothing uses at least 1 pass and 3 points.
                if (_count < 1) _count = 1;
                if (_point < 3) _point = 3;
                // Savitzky-Golay degrees outside 3 to 5 fall back to 3; other methods pass degree
                // 0.
                if (_curveProp.CurvWaveFormProcess.Mode == SmoothingMethod.SavitzkyGolay_Method)
                {
                    if (_degree < 3 || 5 < _degree)
                        _degree = 3;
                }
                else _degree = 0;
                // The smoothed result becomes dSourceInt.
                dSourceInt = WaveformLib.Smoothing(_degree, _point, _count, (dataList[0] as DataST).GetIntensityArray(WaveformType.RawData, ""));
            }
            else
            {
                // Without smoothing the raw intensities are used as returned.
                dSourceInt = (dataList[0] as DataST).GetIntensityArray(WaveformType.RawData, "");
            }

            double[] dBGInt;
            // The background is removed only when enabled and when the two background wavelengths
            // differ; otherwise a zero background is used.
            if (_curveProp.CurvWaveFormProcess.BGRemove && _curveProp.CurvWaveFormProcess.WaveLenBGPlus != _curveProp.CurvWaveFormProcess.WaveLenBGMinus)
            {
                PointF[] _ps = new PointF[2];
                _ps[0].X = (float)_curveProp.CurvWaveFormProcess.WaveLenBGPlus;
                _ps[0].Y = (float)_curveProp.CurvWaveFormProcess.IntensityBGPlus;
                _ps[1].X = (float)_curveProp.CurvWaveFormProcess.WaveLenBGMinus;
                _ps[1].Y = (float)_curveProp.CurvWaveFormProcess.IntensityBGMinus;

                // The background curve is computed from the two (wavelength, intensity) points
                // over the item's wavelengths.
                dBGInt = new ApproxCurve(1, _ps).GetCurve((dataList[0] as DataST).GetWavelengthArray());
            }
            else
            {
                dBGInt = new double[dSourceInt.Length];
                for (int _index = 0; _index < dSourceInt.Length; _index++)
                    dBGInt[_index] = 0;
            }

            // Negative values after subtraction are set to 0: 120 minus a background of 130 gives
            // 0.
            for (int _index = 0; _index < dSourceInt.Length; _index++)
            {
                dSourceInt[_index] -= dBGInt[_index];
                if (dSourceInt[_index] < 0)
                {
                    dSourceInt[_index] = 0;
                }
            }
            // The residual and derivative are refreshed only once a fitted sum exists.
            if (dFeedingInt != null)
            {
                SelectDiffCurve();
            }
            return true;
        }

        /// <summary>
        /// 微分データの算出を行います。
        /// </summary>
        public void SelectDiffCurve()
        {
            int _points;
            int _degree;
            CrystalType crystalType = (dataList[0] as DataST).XRay.CrystalType;
            // The derivative window depends on the analysing crystal: 19 points for PET and for
            // other types, 15 for LIF, 17 for LDE1 and 13 for RAP.
            switch (crystalType)
            {
                case CrystalType.PET:
                    _points = 19;
                    break;
                case CrystalType.LIF:
                    _points = 15;
                    break;
                case CrystalType.LDE1:
                    _points = 17;
                    break;
                case CrystalType.RAP:
                    _points = 13;
                    break;
                default:
                    _points = 19;
                    break;
            }
            _degree = 3;
            if (_degree < 3 || 5 < _degree)
                _degree = 3;
            if (_points < 3)
                _points = 3;
            // Second derivative of the processed intensities, with degree 3.
            dDifferential = WaveformLib.SecondDerivation(_degree, _points, dSourceInt);
            dRemain = new double[dSourceInt.Length];
            dRemainAreaInt = 0;
            // The residual is dSourceInt minus the fitted sum: source 5 and 8 against fit 4 and 9
            // give residuals 1 and -1 and an area of 2.
            if (dFeedingInt != null)
            {
                for (int i = 0; i < dSourceInt.Length; i++)
                {
                    dRemain[i] = dSourceInt[i] - dFeedingInt[i];
                    dRemainAreaInt += System.Math.Abs(dRemain[i]);
                }
            }
            else
            {
                // Without a fitted sum the residual is the processed intensity itself.
                for (int i = 0; i < dSourceInt.Length; i++)
                {
                    dRemain[i] = dSourceInt[i] - 0;
                    dRemainAreaInt += System.Math.Abs(dRemain[i]);
                }
            }
        }

        /// <summary>
        /// 分割されたカーブの繰り返し処理
        /// </summary>
        /// <returns></returns>
        private CurveFittingLib.Curve[] GetSeperationPkCurve()
        {
            // Converts each stored peak into a library curve in SeperationPk order, so the indexes
            // match.
            int size = _curveProp.SeperationPk.Count;
            CurveFittingLib.Curve[] peaks = new CurveFittingLib.Curve[size];
            for (int i = 0; i < size; ++i)
            {
                CurveFittingLib.Curve curve = new CurveFittingLib.Curve();
                // The type is matched by its enum name text; an unmatched name leaves curve.type
                // as constructed.
                if (CurveFittingLib.Curve.Type.Gauss.ToString() == _curveProp.SeperationPk[i].CurveTypeName)
                {
                    curve.type = CurveFittingLib.Curve.Type.Gauss;
                }
                else if (CurveFittingLib.Curve.Type.Lorentz.ToString() == _curveProp.SeperationPk[i].CurveTypeName)
                {
                    curve.type = CurveFittingLib.Curve.Type.Lorentz;
                }
                else if (CurveFittingLib.Curve.Type.PseudoVoigt.ToString() == _curveProp.SeperationPk[i].CurveTypeName)
                {
                    curve.type = CurveFittingLib.Curve.Type.PseudoVoigt;
                }
                curve.center = _curveProp.SeperationPk[i].CurveCentre;
                curve.high = _curveProp.SeperationPk[i].CurveHigh;
                // Gauss and Lorentz use the full width. Any other name uses the left and right
                // widths, doubled from the stored half widths, and the stored Gaussian ratio.
                if (_curveProp.SeperationPk[i].CurveTypeName == CurveFittingLib.Curve.Type.Gauss.ToString()
                    || _curveProp.SeperationPk[i].CurveTypeName == CurveFittingLib.Curve.Type.Lorentz.ToString())
                {
                    curve.fwhm = _curveProp.SeperationPk[i].CurveHM;
                    curve.left_fwhm = 0;
                    curve.right_fwhm = 0;
                    curve.gratio = 0;
                }
                else
                {
                    curve.fwhm = 0;
                    curve.left_fwhm = _curveProp.SeperationPk[i].CurveLHM * 2.0;
                    curve.right_fwhm = _curveProp.SeperationPk[i].CurveRHM * 2.0;
                    curve.gratio = _curveProp.SeperationPk[i].CurveGRatio;
                }

                peaks[i] = curve;
            }
            return peaks;
        }

        /// <summary>
        /// 演算結果の保存をします。
        /// </summary>
        public void PeakSave(CurveProp _props)
        {
            // Saves each computed peak curve as its own spectrum file next to the source sample.
            CurveProp curveProp = new CurveProp();
            _props.CopyTo(curveProp);

            int size = curveProp.SeperationPk.Count;

            // Nothing is saved when there are no separated peaks.
            if (size <= 0) return;
            for (int i = 0; i < size; ++i)
            {
                // Only peaks whose curves MakeFitProfile has built are saved.
                if ((i < dCurveWL.Count) && (i < dCurveInt.Count))//保存処理
                {
                    SampleProp sProp = new SampleProp();
                    // The source path is split on backslashes, and the three folders above the
                    // file become group, sample and subset. For a\b\c\d\e\f the group is c, the
                    // sample d, the subset e and the base directory a\b.
                    string[] splits = this.dataList[0].DataFile.FilePath.Split('\\');
                    sProp.GroupName = splits[splits.Length - 4];
                    sProp.SampleName = splits[splits.Length - 3];
                    sProp.SubsetName = splits[splits.Length - 2];
                    sProp.SampleComment = this.dataList[0].DataFile.Props.Comment;
                    sProp.Analyzer = ServiceBase<UserService>.Provider.CurrentUser.Name;
                    // The file name is the save path before its first '.', followed by '#' and the
                    // one-based peak number: peak.dat gives peak#1, peak#2.
                    string[] fileSplits = curveProp.CurveSavePath.Split('.');
                    sProp.FileName = fileSplits[0] + "#" + (i + 1).ToString(CultureInfo.InvariantCulture);
                    sProp.TimeStamp = DataFileNameTimeStamp.None;
                    string _dir = string.Empty;
                    // Rebuilds the folders above the group, joined with backslashes.
                    for (int j = 0; j < splits.Length - 4; j++)
                    {
                        if (_dir != string.Empty)
                        {
                            _dir += @"\" + splits[j];
                        }
                        else
                        {
                            _dir = splits[j];
                        }
                    }
                    // The new file reuses the source condition, takes the peak's curve as
                    // wavelength and intensity data, and is closed straight after.
                    DataFile dataFile = MeasureSimulate.CreateST(sProp, this.dataList[0].DataFile.Condition as CondSTProp, dCurveWL[i], dCurveInt[i], _dir);
                    dataFile.Close();
                }
            }
        }

        /// <summary>
        /// 各分割ピークのハンドルを描画
        /// </summary>
        /// <param name="graphics"></param>
        private void DrawHandle(Graphics graphics, double[] crvWL, double[] crvIntensity, int index)
        {
            // Nothing is drawn without a Graphics object.
            if (graphics == null) return;
            int _fixedCurveCount = _curveProp.CurveInfo.Count - _curveProp.SeperationPk.Count;
            // Handles are clipped to the upper graph, using the bounds set by the last
            // curve-fitting Draw.
            graphics.SetClip(new Rectangle(graphLocX, graphLocY, graphwidth, graphheight));
            Rectangle _rect;
            //中心位置取得
            int _nPos = GetPosition(_curveProp.SeperationPk[index].CurveCentre, crvWL);
            SolidBrush brush = new SolidBrush(_curveProp.CurveInfo[index + _fixedCurveCount].CurveColor);
            Point _handlePoint = ConvertToPoint((float)crvWL[_nPos], (float)crvIntensity[_nPos]);
            // Handles are 4 by 4 rectangles centred on the point, and the same rectangle is stored
            // for hit testing.
            _rect = new Rectangle(_handlePoint.X - 2, _handlePoint.Y - 2, 4, 4);
            this.handleCentre.Add(_rect);
            graphics.FillRectangle(brush, _handlePoint.X - 2, _handlePoint.Y - 2, 4, 4);
            // Right handle: the centre plus half of CurveHM for Gauss and Lorentz, or the centre
            // plus CurveRHM otherwise.
            if (_curveProp.SeperationPk[index].CurveTypeName == CurveFittingLib.Curve.Type.Gauss.ToString()
                || _curveProp.SeperationPk[index].CurveTypeName == CurveFittingLib.Curve.Type.Lorentz.ToString())
            {
                _nPos = GetPosition(_curveProp.SeperationPk[index].CurveCentre + _curveProp.SeperationPk[index].CurveHM / 2, crvWL);
            }
            else
            {
                _nPos = GetPosition(_curveProp.SeperationPk[index].CurveCentre + _curveProp.SeperationPk[index].CurveRHM, crvWL);
            }
            _handlePoint = ConvertToPoint((float)crvWL[_nPos], (float)crvIntensity[_nPos]);
            _rect = new Rectangle(_handlePoint.X - 2, _handlePoint.Y - 2, 4, 4);
            this.handleRHM.Add(_rect);
            graphics.FillRectangle(brush, _handlePoint.X - 2, _handlePoint.Y - 2, 4, 4);
            // The left handle mirrors the right one.
            if (_curveProp.SeperationPk[index].CurveTypeName == CurveFittingLib.Curve.Type.Gauss.ToString()
                || _curveProp.SeperationPk[index].CurveTypeName == CurveFittingLib.Curve.Type.Lorentz.ToString())
            {
                _nPos = GetPosition(_curveProp.SeperationPk[index].CurveCentre - (_curveProp.SeperationPk[index].CurveHM / 2), crvWL);
            }
            else
            {
                _nPos = GetPosition(_curveProp.SeperationPk[index].CurveCentre - _curveProp.SeperationPk[index].CurveLHM, crvWL);
            }
            _handlePoint = ConvertToPoint((float)crvWL[_nPos], (float)crvIntensity[_nPos]);
            _rect = new Rectangle(_handlePoint.X - 2, _handlePoint.Y - 2, 4, 4);
            this.handleLHM.Add(_rect);
            graphics.FillRectangle(brush, _handlePoint.X - 2, _handlePoint.Y - 2, 4, 4);
            // Clipping is reset so later drawing is not restricted.
            graphics.ResetClip();
        }

        /// <summary>
        /// 座標変換
        /// </summary>
        /// <param name="wln"></param>
        /// <param name="intensity"></param>
        /// <returns></returns>
        private Point ConvertToPoint(float wln, float intensity)
        {
            // X grows from EndWL at the left to StrtWL at the right, and Y is flipped so higher
            // intensity appears higher. With EndWL 5, StrtWL 6 and a 672-wide graph at X 64,
            // wavelength 5.5 maps to X 400.
            float dCoefX = graphwidth / (float)(_curveProp.CurvSpectrumDisp.StrtWL - _curveProp.CurvSpectrumDisp.EndWL);
            float dCoefY = graphheight / (float)(_curveProp.CurvSpectrumDisp.MaxIntensity - _curveProp.CurvSpectrumDisp.MinIntensity);
            // Y example: range 0 to 1000, height 228, top 72 and intensity 500 give 72 + 228 - 114
            // = 186.
            return new Point((int)(graphLocX + (wln - _curveProp.CurvSpectrumDisp.EndWL) * dCoefX),
                (int)(graphLocY + graphheight - (intensity - _curveProp.CurvSpectrumDisp.MinIntensity) * dCoefY));
        }

        /// <summary>
        /// ピーク中心ポイントを取得
        /// </summary>
        /// <returns></returns>
        public List<Rectangle> GetHandleCentre()
        {
            // Returns the same list instance, which the next curve-fitting Draw clears.
            return this.handleCentre;
        }

        /// <summary>
        /// ピーク右極値ポイントを取得
        /// </summary>
        /// <returns></returns>
        public List<Rectangle> GetHandleRHM()
        {
            return this.handleRHM;
        }

        /// <summary>
        /// ピーク左極値ポイントを取得
        /// </summary>
        /// <returns></returns>
        public List<Rectangle> GetHandleLHM()
        {
            return this.handleLHM;
        }

        /// <summary>
        /// 入力値に最も近い値の配列番号を返す。
        /// </summary>
        private static int GetPosition(double val, double[] valList)
        {
            // Finds the nearest index by absolute difference; on ties IndexOf returns the first.
            // 5.2 against 5.0, 5.3 and 5.6 gives distances 0.2, 0.1 and 0.4 and index 1. The array
            // must not be empty.
            List<double> distances = new List<double>();
            List<double> sortedDistances = new List<double>();
            for (int i = 0; i < valList.Length; ++i)
            {
                distances.Add(System.Math.Abs(val - valList[i]));
                sortedDistances.Add(System.Math.Abs(val - valList[i]));
            }
            sortedDistances.Sort();
            return distances.IndexOf(sortedDistances[0]);
        }
        #endregion

        #region スペクトルデータ計算

        /// <summary>
        /// 計算波長データ。
        /// </summary>
        public double[] CalcWavelength
        {
            // Plain accessors; the spectral-calculation Draw and ApplyChanges read the backing
            // field directly.
            get { return calcWavelength; }
            set { calcWavelength = value; }
        }

        /// <summary>
        /// 計算強度データ。
        /// </summary>
        public double[] CalcIntensity
        {
            get { return calcIntensity; }
            set { calcIntensity = value; }
        }

        /// <summary>
        /// 計算データを算出する
        /// </summary>
        /// <param name="props">スペクトルデータ計算のプロパティ</param>
        /// <returns></returns>
        public bool SpectralCalculation(SpectralCalcProp props)
        {
            int operandSlots;//スペクトル演算で扱えるデータ数

            SpectralCalcProp _props = new SpectralCalcProp();
            props.CopyTo(_props);

            DataCalcLib dataCalcLib = new DataCalcLib(DataCalcLib.DataType.Spectrum);
            // The library gets five operand slots, P1 to P5. The base is set to 1 here and
            // replaced below by the first usable operand.
            operandSlots = 5;
            dataCalcLib.SetDataNumber(operandSlots);
            dataCalcLib.SetBaseData(1);
            string expression = null;
            // Fixed modes map to a two-operand expression; User takes the user's text.
            if (_props.CalcMode == CalculationTypes.Plus)
            {
                expression = "P1 + P2";
            }
            if (_props.CalcMode == CalculationTypes.Minus)
            {
                expression = "P1 - P2";
            }
            if (_props.CalcMode == CalculationTypes.Division)
            {
                expression = "P1 / P2";
            }
            if (_props.CalcMode == CalculationTypes.User)
            {
                // An empty user expression is reported and rejected.
                if (_props.UserDefinedRE.Equals(""))
                {
                    ResMan.ShowMsgBox(Resource.MessageErrorWrongExpression);
                    return false;
                }
                expression = _props.UserDefinedRE;
            }
            // Any other mode leaves no expression and fails without a message.
            if (expression == null)
                return false;
            // Operands are read from the expression; more operands than data items is an error.
            GetOperands(expression, ref profiles);
            if (profiles.Count > dataList.Count)
            {
                ResMan.ShowMsgBox(Resource.MessageErrorWrongExpression);
                return false;
            }
            List<IData> _profs = new List<IData>();
            List<SpectrumDataProp> _sdProp = new List<SpectrumDataProp>();
            // Each operand is paired with the first SpectrumData entry of that name and with the
            // data item at the same index, so SpectrumData and the data list must be in the same
            // order.
            for (int i = 0; i < profiles.Count; i++)
            {
                for (int j = 0; j < _props.SpectrumData.Count; j++)
                {
                    if (profiles[i].Equals(_props.SpectrumData[j].CalculationItem))
                    {
                        _profs.Add(dataList[j]);
                        _sdProp.Add(_props.SpectrumData[j]);
                        break;
                    }
                }
            }
            // An operand with no matching entry rejects the expression.
            if (_profs.Count != profiles.Count)
            {
                ResMan.ShowMsgBox(Resource.MessageErrorWrongExpression);
                return false;
            }
            // The library checks the expression's syntax.
            if (!dataCalcLib.SetExpression(expression))
            {
                ResMan.ShowMsgBox(Resource.MessageErrorWrongExpression);
                return false;
            }
            // The first usable operand in pairing order becomes the base and fixes the sampling
            // time.
            bool _baseFound = false;
            int _pointCount = 0;
            for (int _index = 0; _index < _sdProp.Count; _index++)
            {
                int _operandNo = 0;
                if (_sdProp[_index].CalculationItem == "P1")
                    _operandNo = 1;
                else if (_sdProp[_index].CalculationItem == "P2")
                    _operandNo = 2;
                else if (_sdProp[_index].CalculationItem == "P3")
                    _operandNo = 3;
                else if (_sdProp[_index].CalculationItem == "P4")
                    _operandNo = 4;
                else if (_sdProp[_index].CalculationItem == "P5")
                    _operandNo = 5;
                // Only items P1 to P5 reach the calculation library; any other CalculationItem
                // leaves _operandNo at 0 and that spectrum is skipped.
                if (_operandNo >= 1 && operandSlots >= _operandNo)//P1以上が入っていると判定
                {
                    if (!_baseFound)
                    {
                        dataCalcLib.SetBaseData(_operandNo);
                        _baseFound = true;
                        //サンプリングタイムの確定
                        calcSamplingTiem = (_profs[_index] as DataST).DwellTime();
                        // A dwell time below 1E-07 is replaced by 1.
                        if (calcSamplingTiem < 1E-07)
                            calcSamplingTiem = 1;
                    }
                    _pointCount = (_profs[_index] as DataST).GetWavelengthArray().Length;
                    double[] _wavelength = new double[(_profs[_index] as DataST).GetWavelengthArray().Length];
                    double[] _intensity = new double[_pointCount];
                    (_profs[_index] as DataST).GetWavelengthArray().CopyTo(_wavelength, 0);
                    (_profs[_index] as DataST).GetIntensityArray(WaveformType.RawData, "").CopyTo(_intensity, 0);
                    double _rate = 1;
                    // For cps, counts are divided by the item's dwell time: 100 counts over 2 s
                    // become 50.
                    if (_props.AxisUnit == "cps" && (_profs[_index] as DataST).DwellTime() > 1E-07)
                        _rate = (_profs[_index] as DataST).DwellTime();

                    List<double> _tmpWavelength = new List<double>();
                    List<double> _tmpIntensity = new List<double>();
                    for (int i = 0; i < _pointCount; i++)
                    {
                        // Copying stops at the first wavelength at or below 0, so the points after
                        // it are left out.
                        if (_wavelength[i] <= 0) break;
                        _tmpWavelength.Add(_wavelength[i]);
                        _intensity[i] /= _rate;
                        _tmpIntensity.Add(_intensity[i]);
                    }
                    // Each operand's data goes to its own slot: P1 to slot 1, and so on.
                    dataCalcLib.SetData(_operandNo, _tmpWavelength.Count, _tmpWavelength.ToArray(), _tmpIntensity.ToArray());
                }
            }
            // No operand from P1 to P5 was paired.
            if (!_baseFound) return false;//P1以上が入っていると判定
            dataCalcLib.StartCalculation();
            // A true result from GetResultData is treated as a division by zero and reported.
            if (dataCalcLib.GetResultData(ref lencal, ref calcWavelength, ref calcIntensity) == true)
            {
                ResMan.ShowMsgBox(Resource.MessageErrorZeroDevide);
                return false;
            }
            // cps results are turned back into counts with the base dwell time; the Draw divides
            // by it again for display.
            if (_props.AxisUnit == "cps")
                for (int i = 0; i < calcIntensity.Length; ++i)
                    calcIntensity[i] *= calcSamplingTiem;
            // With NegativeValue set, negative results become 0.
            if (_props.NegativeValue)//負の値の場合は、カウント0を表示する
            {
                for (int i = 0; i < calcIntensity.Length; ++i)
                    if (calcIntensity[i] < 0)
                        calcIntensity[i] = 0;
            }
            return true;
        }

        /// <summary>
        /// スペクトル計算スペクトル演算の描画画像を生成します。
        /// </summary>
        /// <param name="width">描画サイズ幅</param>
        /// <param name="height">描画サイズ高さ</param>
        /// <param name="props">描画プロパティ</param>
        public override MemoryStream MakeCalcImage(int width, int height, PropsBase props)
        {
            using (var emf = new EnhancedMetafile(width, height))
            {
                emf.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                emf.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                emf.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                // props is cast to SpectralCalcProp, and the overload for that type draws it.
                Draw(emf.Graphics, width, height, props as SpectralCalcProp);
                return emf.MemoryStream;
            }
        }

        /// <summary>
        /// スペクトル演算の描画を行います
        /// </summary>
        /// <param name="g">グラフィック</param>
        /// <param name="width">描画サイズ幅</param>
        /// <param name="height">描画サイズ高さ</param>
        /// <param name="props">スペクトルデータ計算にて保存する為のプロパティー</param>
        public void Draw(Graphics g, int width, int height, SpectralCalcProp props)
        {
            DrawGraphST _drawGraphST;
            AppSTUserConfigProp _usrConfigProps = UserService.LoadAppConfig(AnalyzerType.STEPXDispersePreProcess) as AppSTUserConfigProp;
            List<string> labels = null;
            List<Color> colors = null;

            // _kind is 1 to 5 for shown entries named P1 to P5, 0 for a shown entry with any other
            // non-empty name (the result), and -1 for hidden or unnamed entries.
            int[] _kind = new int[props.SpectrumData.Count];
            int _count = 0;
            for (int i = 0; i < props.SpectrumData.Count; i++)
            {
                _kind[i] = -1;
                if (props.SpectrumData[i].DisplayItem)
                {
                    if (props.SpectrumData[i].CalculationItem == "P1")
                        _kind[i] = 1;
                    else if (props.SpectrumData[i].CalculationItem == "P2")
                        _kind[i] = 2;
                    else if (props.SpectrumData[i].CalculationItem == "P3")
                        _kind[i] = 3;
                    else if (props.SpectrumData[i].CalculationItem == "P4")
                        _kind[i] = 4;
                    else if (props.SpectrumData[i].CalculationItem == "P5")
                        _kind[i] = 5;
                    else if (!String.IsNullOrEmpty(props.SpectrumData[i].CalculationItem))
                        _kind[i] = 0;
                    // _count includes every shown entry, the result among them.
                    if (_kind[i] >= 0)
                        ++_count;
                }
            }
            //計算結果と波形1以上はないとき
            if (_count <= 1)
                return;

            // Rows share the height left after two font heights: 600 pixels, a 14-pixel font and 3
            // rows give 190 each.
            int _graphhight = (height - defaultFont.Height * 2) / _count;
            int _graphwidth = width - DISPLAYAREA;
            // Nanometre display divides the Angstrom wavelengths by 10.
            double _changeWave = 1;
            if (ServiceBase<ConfigService>.Provider.SysEnv.Application.WLUnit == Calvetix.XB.Epma.Types.WavelengthUnit.Nanometer)
            {
                _changeWave = 10;
            }
            SolidBrush _brush = new SolidBrush(_usrConfigProps.STGraphDisp.GraphOutBkgColor);
            g.FillRectangle(_brush, 0, 0, width, height);
            _brush.Dispose();
            // Overwritten for each graph from the item being drawn.
            double _dataMinWaveLength = (dataList[0] as DataST).StartWL;
            double _dataMaxWaveLength = (dataList[0] as DataST).EndWL;
            int _slot = 0;
            for (int i = 0; i < props.SpectrumData.Count; i++)
            {
                if (_kind[i] >= 0)
                {
                    //スペクトルデータ計算Ｐ１、Ｐ２、Ｐ３、Ｐ４、Ｐ５あるとき、計算したスペクトルデータを表示
                    if ((_kind[i] != 0) || (calcWavelength != null && calcWavelength.Length != 0 && calcIntensity != null && calcIntensity.Length != 0))
                    {
                        //Wavelengthリストが空でないとき
                        float _locx = GRAPHBOUNDARYLOCX;
                        // Each shown spectrum takes the next slot; the result graph always takes
                        // the last one, whatever its position in SpectrumData.
                        float _locy = defaultFont.Height * 2 + _graphhight * (_kind[i] == 0 ? _count - 1 : _slot++);
                        int _plotWidth = _graphwidth;
                        // Three font heights are left under each plot for its labels.
                        int _plotHeight = _graphhight - defaultFont.Height * 3;
                        _drawGraphST = new DrawGraphST();
                        _drawGraphST.SetOriginWidthHeight(new PointF(_locx, _locy), _plotWidth, _plotHeight);

                        _drawGraphST.SetFontSize((int)defaultFont.Size);

                        double[] _wavelength;
                        double[] _intensity;
                        double _intMax;
                        double _intMin;
                        double _yMin;
                        double _yMax;
                        string _msg;
                        string _axisX;
                        string _axisY;
                        Color _color;
                        double _intensityDivisor = 1.0;
                        DataST dataST;
                        // Entry i draws data item i, so SpectrumData must be aligned with the data
                        // list.
                        if (_kind[i] != 0)
                        {
                            dataST = dataList[i] as DataST;
                            _dataMinWaveLength = dataST.StartWL;
                            _dataMaxWaveLength = dataST.EndWL;
                            _wavelength = new double[dataST.GetWavelengthArray().Length];
                            dataST.GetWavelengthArray().CopyTo(_wavelength, 0);
                            _intensity = new double[dataST.GetIntensityArray(WaveformType.RawData, "").Length];
                            dataST.GetIntensityArray(WaveformType.RawData, "").CopyTo(_intensity, 0);

                            // For cps, the item's intensities and peak heights are divided by its
                            // dwell time when that exceeds 1E-07.
                            if (props.AxisUnit == "cps" && dataST.DwellTime() > 1E-07)
                                _intensityDivisor = dataST.DwellTime();

                            _msg = props.SpectrumData[i].CalculationItem + ": " + props.SpectrumData[i].Crstal + "/CH" + props.SpectrumData[i].Channel + " " + props.SpectrumData[i].CalculationData;
                            _axisY = "(counts)";
                            if (props.AxisUnit.Equals("cps"))
                                _axisY = "(" + props.AxisUnit + ")";
                            _axisX = "(" + Wavelength.EnvironmentUnit.ToString() + ")";
                            _color = props.SpectrumData[i].LineColor;
                        }
                        else
                        {
                            // The result graph takes its X limits from the first item.
                            dataST = dataList[0] as DataST;
                            _dataMinWaveLength = dataST.StartWL;
                            _dataMaxWaveLength = dataST.EndWL;

                            _wavelength = new double[calcWavelength.Length];
                            calcWavelength.CopyTo(_wavelength, 0);
                            _intensity = new double[calcIntensity.Length];
                            calcIntensity.CopyTo(_intensity, 0);

                            // The result was stored in counts, so the base dwell time converts it
                            // back to cps.
                            if (props.AxisUnit == "cps")
                                _intensityDivisor = calcSamplingTiem;

                            _msg = props.SpectrumData[i].CalculationItem + ": " + props.SpectrumData[i].CalculationData;
                            _axisY = "(" + props.AxisUnit + ")";
                            _axisX = "(" + Wavelength.EnvironmentUnit.ToString() + ")";
                            _color = props.SpectrumData[i].LineColor;
                        }

                        // Y limits come from the unscaled data; a positive minimum is lowered to 0
                        // so the axis starts at 0.
                        GetMinMax(_wavelength, _intensity, out _intMin, out _intMax, out _yMin, out _yMax);
                        if (_yMin > 0)
                            _yMin = 0;
                        // The limits and the X values share the unit factor.
                        _dataMinWaveLength /= _changeWave;
                        _dataMaxWaveLength /= _changeWave;

                        for (int _index = 0; _index < _wavelength.Length; _index++)
                            _wavelength[_index] /= _changeWave;
                        // EndWL is passed as the minimum and StartWL as the maximum.
                        _drawGraphST.SetXValuesXminXmax(_wavelength, _dataMaxWaveLength, _dataMinWaveLength);
                        // The top of the range gets the same divisor as the values.
                        _yMax = _yMax / _intensityDivisor;

                        for (int _index = 0; _index < _intensity.Length; _index++)
                            _intensity[_index] /= _intensityDivisor;
                        _drawGraphST.SetYValuesYminYmax(_intensity, _yMin, _yMax);
                        _drawGraphST.SetBackgrounColor(_usrConfigProps.STGraphDisp.GraphInBkgColor);
                        _drawGraphST.SetBorderColor(_usrConfigProps.STGraphDisp.AxisColor);
                        _drawGraphST.SetYGridColor(_usrConfigProps.STGraphDisp.GridColor);
                        _drawGraphST.SetAxisColor(_usrConfigProps.STGraphDisp.AxisColor);
                        _drawGraphST.SetXGridColor(_usrConfigProps.STGraphDisp.GridColor);

                        _drawGraphST.SetDataLineColor(_color);
                        _drawGraphST.SetXValueDisplay(Required.True);
                        _drawGraphST.SetYStartValue(Required.True);
                        _drawGraphST.SetYLastValue(Required.True);
                        if (_usrConfigProps.STGraphDisp.XAxis)
                            _drawGraphST.SetXGridLines(Required.True);
                        else
                            _drawGraphST.SetXGridLines(Required.False);
                        if (_usrConfigProps.STGraphDisp.YAxis)
                            _drawGraphST.SetYGridLines(Required.True);
                        else
                            _drawGraphST.SetYGridLines(Required.False);

                        labels = new List<string>();
                        colors = new List<Color>();
                        labels.Add(_msg);
                        colors.Add(_color);
                        _drawGraphST.SetLabel(labels, colors, Alignment.TopLeft, Direction.Horizontal);

                        DrawLabel _drawLabel = new DrawLabel();
                        _drawLabel.SetOrigin(new PointF(_locx, _locy), _plotWidth, _plotHeight);
                        labels = new List<string>();
                        colors = new List<Color>();
                        labels.Add(_axisY);
                        colors.Add(_usrConfigProps.STGraphDisp.AxisColor);
                        _drawLabel.SetLabel(labels, colors, Alignment.MiddleLeft, Direction.Horizontal);

                        DrawLabel _drawLabel2 = new DrawLabel();
                        _drawLabel2.SetOrigin(new PointF(_locx, _locy), _plotWidth, _plotHeight);
                        labels = new List<string>();
                        colors = new List<Color>();
                        labels.Add(_axisX);
                        colors.Add(_usrConfigProps.STGraphDisp.AxisColor);
                        _drawLabel2.SetLabel(labels, colors, Alignment.BottomRight, Direction.Horizontal);

                        if (_kind[i] != 0)
                        {
                            // Peak markers come from each item's processing results; peaks with no
                            // element get an empty label.
                            int _size = ((dataST.DataProp as STDataProcProp).STProcess.PeakInfo.Count);
                            string[] _peakLabel = new string[_size];
                            double[] _px = new double[_size];
                            double[] _py = new double[_size];

                            for (int j = 0; j < (dataST.DataProp as STDataProcProp).STProcess.PeakInfo.Count; j++)
                            {
                                if ((dataST.DataProp as STDataProcProp).STProcess.PeakInfo[j].Element == Element.NONE)
                                    _peakLabel[j] = "";
                                else
                                    _peakLabel[j] = (dataST.DataProp as STDataProcProp).STProcess.PeakInfo[j].Element.ToString();
                                _px[j] = (dataST.DataProp as STDataProcProp).STProcess.PeakInfo[j].PeakWL;
                                _px[j] /= _changeWave;
                                _py[j] = (dataST.DataProp as STDataProcProp).STProcess.PeakInfo[j].PkIntensity;
                                _py[j] /= _intensityDivisor;
                            }
                            _drawGraphST.SetPeaks(_peakLabel, _px, _py, Direction.Horizontal, System.Drawing.Color.Black);
                        }
                        else
                        {
                            // For cps the top is converted back to counts and adjusted by
                            // ModifyStepValue before it is stored.
                            if (props.AxisUnit == "cps")
                            {
                                _yMax *= _intensityDivisor;
                                DrawUtility.ModifyStepValue(ref _yMax);//0.0006を0.0005にする
                            }
                            // ApplyChanges writes these three values back, so the result graph
                            // must be drawn before ApplyChanges runs.
                            calcMaxIntensity = _yMax;
                            calcMinWavelength = _dataMaxWaveLength;
                            calcMaxWavelength = _dataMinWaveLength;
                        }
                        // Each graph draws with its own plot size.
                        _drawGraphST.Draw(g, _plotWidth, _plotHeight);
                        _drawLabel.Draw(g, _plotWidth, _plotHeight);
                        _drawLabel2.Draw(g, _plotWidth, _plotHeight);
                    }
                }
            }
        }

        /// <summary>
        /// 演算結果の反映を行います。
        /// </summary>
        /// <param name="index"></param>
        public void ApplyChanges(int index)
        {
            //波長帯域Nmの時は、*10：単位はA
            int _rateWave = 1;
            // Writes the result into data item index: raw data, full-scale intensity, zero
            // background, the base dwell time, and the wavelength range converted back to Angstrom
            // (factor 10 for nanometre). SpectralCalculation and the result graph of the
            // spectral-calculation Draw must both have run first.
            if (Wavelength.EnvironmentUnit == WavelengthUnit.Nanometer)//環境ファイルにナノの時
                _rateWave = 10;//単位はA
            (dataList[index] as DataST).CopyRawData(calcWavelength, calcIntensity);
            (((dataList[index] as DataST).DataProp as STDataProcProp).Spectrum).IntensityFS = calcMaxIntensity;
            (((dataList[index] as DataST).DataProp as STDataProcProp).Spectrum).IntensityBG = 0;
            (dataList[index] as DataST).SetDwellTime(calcSamplingTiem);
            (((dataList[index] as DataST).DataProp as STDataProcProp).Spectrum).WavelengthEnd = calcMinWavelength * _rateWave;
            (((dataList[index] as DataST).DataProp as STDataProcProp).Spectrum).WavelengthStart = calcMaxWavelength * _rateWave;
        }

        /// <summary>
        /// 演算式からスペクトルデータ計算のオペランドを作成します。
        /// </summary>
        /// <param name="expression">演算式</param>
        /// <param name="operands">オペランド</param>
        private static void GetOperands(string expression, ref List<string> operands)
        {
            // The list is cleared and then refilled.
            operands.Clear();

            // Each of P1 to P5 is found in either case and stored in upper case, in ascending
            // order wherever it appears: 'P2 / p1' gives P1, P2.
            if (expression.Contains("P1") || expression.Contains("p1"))
            {
                operands.Add("P1");
            }
            if (expression.Contains("P2") || expression.Contains("p2"))
            {
                operands.Add("P2");
            }
            if (expression.Contains("P3") || expression.Contains("p3"))
            {
                operands.Add("P3");
            }
            if (expression.Contains("P4") || expression.Contains("p4"))
            {
                operands.Add("P4");
            }
            if (expression.Contains("P5") || expression.Contains("p5"))
            {
                operands.Add("P5");
            }
        }

        /// <summary>
        /// 任意演算式の例外チェック
        /// </summary>
        /// <param name="expression">演算式</param>
        /// <returns></returns>
        public bool CheckException(string expression)
        {
            // The library is disposed after the check, and only the syntax result is returned.
            using (DataCalcLib dataCalcLib = new DataCalcLib(DataCalcLib.DataType.Spectrum))
            {
                return dataCalcLib.SetExpression(expression);
            }
        }

        /// <summary>
        /// wavelength、intensityデータから上下限を算出します。
        /// </summary>
        /// <param name="wavelength">波長データ</param>
        /// <param name="intensity">強度データ</param>
        /// <param name="dMinX">波長下限</param>
        /// <param name="dMaxX">波長上限</param>
        /// <param name="dMinY">輝度下限</param>
        /// <param name="dMaxY">輝度上限</param>
        private static void GetMinMax(double[] wavelength, double[] intensity, out double dMinX, out double dMaxX, out double dMinY, out double dMaxY)
        {
            // Minima start at double.MaxValue and maxima at 0, so a maximum never falls below 0,
            // and empty arrays leave the minima at double.MaxValue.
            dMinX = double.MaxValue;
            dMaxX = 0;
            dMinY = double.MaxValue;
            dMaxY = 0;

            // Intensity is indexed by wavelength position and must be at least as long as the
            // wavelength array.
            for (int i = 0; i < wavelength.Length; i++)
            {
                if (dMinX > wavelength[i])
                {
                    dMinX = wavelength[i];
                }
                if (dMaxX < wavelength[i])
                {
                    dMaxX = wavelength[i];
                }
                if (dMinY > intensity[i])
                {
                    dMinY = intensity[i];
                }
                if (dMaxY < intensity[i])
                {
                    dMaxY = intensity[i];
                }
            }
        }

        /// <summary>
        /// スペクトルデータ計算の演算結果に保存
        /// </summary>
        /// <param name="argProps"></param>
        public void SaveSpectrumCalculation(SpectralCalcProp argProps)
        {
            // Saves the calculation result as a new spectrum file beside the first item's sample,
            // using the first item's condition.
            SpectralCalcProp spectralCalcProp = new SpectralCalcProp();
            argProps.CopyTo(spectralCalcProp);

            SampleProp sProp = new SampleProp();
            // Group, sample and subset come from the three folders above the file, as in PeakSave.
            string[] splits = this.dataList[0].DataFile.FilePath.Split('\\');
            sProp.GroupName = splits[splits.Length - 4];
            sProp.SampleName = splits[splits.Length - 3];
            sProp.SubsetName = splits[splits.Length - 2];
            sProp.SampleComment = this.dataList[0].DataFile.Props.Comment;
            sProp.Analyzer = ServiceBase<UserService>.Provider.CurrentUser.Name;
            // The file name is the spectrum path before its first '.'.
            string[] fileSplits = argProps.SepctrumPath.Split('.');
            sProp.FileName = fileSplits[0];
            sProp.TimeStamp = DataFileNameTimeStamp.None;
            string _dir = string.Empty;
            for (int i = 0; i < splits.Length - 4; i++)
            {
                if (_dir != string.Empty)
                {
                    _dir += @"\" + splits[i];
                }
                else
                {
                    _dir = splits[i];
                }
            }
            // calcWavelength and calcIntensity must hold a result from SpectralCalculation.
            DataFile dataFile = MeasureSimulate.CreateST(sProp, this.dataList[0].DataFile.Condition as CondSTProp, calcWavelength, calcIntensity, _dir);

            dataFile.Close();
        }
        #endregion

    }
}

/*
 * Holds a list of ST spectra in which dataList[0] is the unknown sample and later entries are
 * standards, and builds, draws and saves a synthetic profile from them. PeakGouseiMake reloads the
 * standards from the file paths in a PeakCompProp. When that prop's second slot has no file path,
 * PeakGouseiMake computes the synthetic profile through SetResultProfile as a constant plus
 * weighted, resampled standards. PeakGouseiCals instead gets coefficients and a result profile
 * from WavySynthesisLib. Draw and MakePeakCompImage plot every open spectrum plus the synthetic
 * one on shared axes, and PeakGouseiSave writes the synthetic arrays out as new ST data. The
 * gousei* fields carry the synthetic profile between these calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using Calvetix.XB.Epma.DrawLib;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Service;
using Calvetix.XB.Epma.Types;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.MathLib;
using Calvetix.XB.Epma.Condition;
using Calvetix.XB.Epma.Data.STProps;

// ReSharper disable once CheckNamespace
namespace Calvetix.XB.Epma.Data
{
    /// <summary>分光結晶分析 ピーク測定位置（リストタイプ）</summary>
    [Serializable]
    public class DataSTListPeakComp : DataSTList
    {
        #region メンバー変数

        /// <summary>データ処理で使用するフィールド</summary>
        private double[] gouseiWavelength; // 合成波長
        /// <summary>
        /// Intensity counterpart of gouseiWavelength, one value per point. Draw plots the pair only
        /// when both are non-null and non-empty, and PeakGouseiMake sets both to null when no
        /// synthetic slot exists.
        /// </summary>
        private double[] gouseiIntensity;  // 合成カウント
        /// <summary>
        /// Coefficients read back from WavySynthesisLib in PeakGouseiCals. SetResultProfile takes
        /// its coefficients as a parameter and does not read this field.
        /// </summary>
        private double[] gouseiCoef;       // 合成係数
        /// <summary> List of the objects (for calculate the synthetic profile. </summary>
        /// <remarks>Proc:PeakGouseiMake().</remarks>
        private List<DataST> _calculationDataList = new List<DataST>();

        #endregion

        #region データ作成メソッド

        /// <summary>スペクトル・プロファイルを描画したMemoryStream を返す</summary>
        public MemoryStream MakePeakCompImage(int width, int height, STProps.PeakCompProp props)
        {
            MemoryStream ms;
            using (EnhancedMetafile metafile = new EnhancedMetafile(width, height))
            {
                // Quality hints are set before Draw so that every line and label it renders into
                // the metafile uses anti-aliasing and ClearType grid fitting.
                Graphics g = metafile.Graphics;
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                this.Draw(g, width, height, props);

                // The stream is read while the metafile is still inside the using block, before it
                // is disposed.
                ms = metafile.MemoryStream;
            }
            return ms;
        }

        /// <summary>スペクトル・プロファイルを描画する</summary>
        public void Draw(Graphics graphics, int width, int height, STProps.PeakCompProp props)
        {
            DrawGraphST		pDrawST;				// 測定スペクトル描画変数
            DrawGraphSTList	pDrawList;				// 測定スペクトル描画変数

            // Each spectrum gets its own DrawGraphST. All of them are collected here and rendered
            // together by pDrawList.Draw, so they share one plot area.
            pDrawList = new DrawGraphSTList();
            var appProp = UserService.LoadAppConfig(AnalyzerType.ST) as AppSTUserConfigProp;

            // グラフ領域の移動と座標の確保
            // カスタマイズ可能がよいが、とりあえず固定値
            int originx = (int) System.Math.Round(width  * 0.08, 1);
            int originy = (int) System.Math.Round(height * 0.12, 1);
            // Margins are 8 % of the width and 12 % of the height on each side. For 1000 x 500
            // this gives origin (80, 60) and a plot of 840 x 380. Round to one decimal keeps the
            // fraction and the int cast then drops it, so 1005 * 0.08 = 80.4 becomes 80.
            int gwidth  = width  - originx * 2;
            int gheight = height - originy * 2;

            // スペクトル
            if (dataList.Count > 0)
            {
                pDrawST = new DrawGraphST();
                pDrawST.SetOriginWidthHeight(new PointF(originx, originy), gwidth, gheight);

                // 波長
                double[] dWavelength = new double[((dataList[0] as DataST).GetWavelengthArray()).Length];
                (dataList[0] as DataST).GetWavelengthArray().CopyTo(dWavelength, 0);
                int i;
                // Display limits come from the prop and are divided by 10 when the configured unit
                // is nm. The same conversion is applied to every wavelength array below, so the
                // limits and the data stay in one unit.
                double dMinWL = props.PkSpectrumDisp.StrtWL;
                double dMaxWL = props.PkSpectrumDisp.EndWL;
                if (ConfigService.Provider.SysEnv.Application.WLUnit == WavelengthUnit.nm)
                {
                    dMinWL /= 10;
                    dMaxWL /= 10;
                }
                double dImaxWL = props.PkSpectrumDisp.MaxIntensity;
                double dIminWL = props.PkSpectrumDisp.MinIntensity;
                for (i = dWavelength.Length - 1; i > 0; i--)
                {
                    if (dWavelength[i] > 0 || dMaxWL == dWavelength[i])
                    {
                        break;
                    }
                }

                // カウント配列を動的に作成
                double[] dIntensity = new double[((dataList[0] as DataST).GetIntensityArray(WaveformType.PeakLocationDefocus, "")).Length];
                (dataList[0] as DataST).GetIntensityArray(WaveformType.PeakLocationDefocus, "").CopyTo(dIntensity, 0);
                // 軸スケール指定カウント取得
                double[] dWave = new double[((dataList[0] as DataST).GetWavelengthArray()).Length];
                (dataList[0] as DataST).GetWavelengthArray().CopyTo(dWave, 0);
                // dWave is a separate copy, so this division leaves the DataST's own wavelength
                // array untouched.
                if (ConfigService.Provider.SysEnv.Application.WLUnit == WavelengthUnit.nm)
                {
                    for (int count = 0; count < dWave.Length; count++)
                    {
                        dWave[count] /= 10;
                    }
                }
                pDrawST.SetXValuesXminXmax(dWave, dMaxWL, dMinWL);
                pDrawST.SetYValuesYminYmax(dIntensity, dIminWL, dImaxWL);

                pDrawST.SetBackgrounColor(appProp.STGraphDisp.GraphInBkgColor);
                pDrawST.SetBorderColor(appProp.STGraphDisp.AxisColor);
                // The whole canvas is filled with the outer background colour before anything is
                // drawn. The inner plot colour is handed to pDrawST and painted later by
                // pDrawList.Draw.
                SolidBrush brush = new SolidBrush(appProp.STGraphDisp.GraphOutBkgColor);
                graphics.FillRectangle(brush, 0, 0, width, height);
                brush.Dispose();

                pDrawST.SetYGridColor(appProp.STGraphDisp.GridColor);
                pDrawST.SetAxisColor(appProp.STGraphDisp.AxisColor);
                pDrawST.SetXGridColor(appProp.STGraphDisp.GridColor);

                // Grid lines for each axis follow the user's STGraphDisp flags.
                if (appProp.STGraphDisp.XAxis)
                {
                    pDrawST.SetXGridLines(Required.TRUE);
                }
                else
                {
                    pDrawST.SetXGridLines(Required.FALSE);
                }
                if (appProp.STGraphDisp.YAxis)
                {
                    pDrawST.SetYGridLines(Required.TRUE);
                }
                else
                {
                    pDrawST.SetYGridLines(Required.FALSE);
                }
                // 線の色
                pDrawST.SetDataLineColor(props.SpectrumInfo[0].GraphColor);

                // Peak markers and labels are attached only to the first spectrum, index 0, which
                // is the unknown.
                this.SetPeaks(pDrawST, 0, props);

                pDrawList.Add(pDrawST);

                // When SpectrumInfo[1] is the synthetic-profile slot, dataList has no entry for
                // it, so dataList[index] corresponds to SpectrumInfo[index + 1]. Example: the
                // unknown plus two standards gives a dataList of 3 and a SpectrumInfo of 4, and
                // dataList[2] uses SpectrumInfo[3] for its Open flag and colour.
                int indexspectrum = 0;
                if (IsExistCompProfile(props))
                { // 1つめのスペクトルがプロファイル比較の合成プロファイルの場合
                    indexspectrum = 1;
                }

                // スペクトル
                for (int index = 1; index < dataList.Count; index++)
                {
                    // A closed spectrum gets no graph object at all.
                    if (props.SpectrumInfo[index + indexspectrum].Open)
                    {
                        pDrawST = new DrawGraphST();
                        pDrawST.SetOriginWidthHeight(new PointF(originx, originy), gwidth, gheight);

                        // カウント配列を動的に作成
                        double[] intensity = new double[((dataList[index] as DataST).GetIntensityArray(WaveformType.PeakLocationDefocus, "")).Length];
                        (dataList[index] as DataST).GetIntensityArray(WaveformType.PeakLocationDefocus, "").CopyTo(intensity, 0);
                        // 波長配列を動的に作成
                        double[] wavelength = new double[((dataList[index] as DataST).GetWavelengthArray()).Length];
                        (dataList[index] as DataST).GetWavelengthArray().CopyTo(wavelength, 0);
                        if (ConfigService.Provider.SysEnv.Application.WLUnit == WavelengthUnit.nm)
                        {
                            for (int count = 0; count < wavelength.Length; count++)
                            {
                                wavelength[count] /= 10;
                            }
                        }
                        // 軸スケール指定カウント取得
                        pDrawST.SetXValuesXminXmax(wavelength, dMaxWL, dMinWL);
                        // Every spectrum is given the same wavelength and intensity limits, so all
                        // curves overlay on identical axes.
                        pDrawST.SetYValuesYminYmax(intensity, dIminWL, dImaxWL);
                        // 線の色
                        pDrawST.SetDataLineColor(props.SpectrumInfo[index + indexspectrum].GraphColor);

                        pDrawList.Add(pDrawST);
                    }
                }
                // The synthetic profile is added last, after the measured spectra, and uses the
                // colour of SpectrumInfo[1].
                if (IsExistCompProfile(props) && props.SpectrumInfo[1].Open) // プロファイル比較の合成プロファイルが表示中
                {
                    if (gouseiIntensity != null && gouseiIntensity.Length != 0 &&
                        gouseiWavelength != null && gouseiWavelength.Length != 0)
                    {
                        pDrawST = new DrawGraphST();
                        pDrawST.SetOriginWidthHeight(new PointF(originx, originy), gwidth, gheight);
                        Double wmin, wmax, imin, imax;
                        GetMinMax(gouseiWavelength, gouseiIntensity, out wmin, out wmax, out imin, out imax);
                        // 波長配列を動的に作成
                        gouseiWavelength.CopyTo(dWave, 0);
                        // dWave is reused as the buffer. The copy above overwrites the
                        // already-converted values of the first spectrum, so the nm division below
                        // applies only once. CopyTo throws if gouseiWavelength is longer than
                        // dWave; SetResultProfile sizes gouseiWavelength from dataList[0], which
                        // keeps the lengths equal.
                        if (ConfigService.Provider.SysEnv.Application.WLUnit == WavelengthUnit.nm)
                        {
                            for (int count = 0; count < dWave.Length; count++)
                            {
                                dWave[count] /= 10;
                            }
                        }
                        // 軸スケール指定カウント取得
                        pDrawST.SetXValuesXminXmax(dWave, dMaxWL, dMinWL);
                        // The synthetic intensities are passed directly, without the copy made for
                        // the other spectra.
                        pDrawST.SetYValuesYminYmax(gouseiIntensity, dIminWL, dImaxWL);
                        // 線の色
                        pDrawST.SetDataLineColor(props.SpectrumInfo[1].GraphColor);

                        pDrawList.Add(pDrawST);
                    }
                }

                // All graphs are rendered here, before the labels, so the labels below are painted
                // over the plot.
                pDrawList.Draw(graphics, width, height);

                // 縦軸重なり部分修正
                List<string> sList = new List<string>();
                List<Color> cList = new List<Color>();
                // "(counts)" is placed at the upper left of the plot as the vertical-axis caption.
                sList.Add("(counts)");
                cList.Add(appProp.STGraphDisp.AxisColor);
                DrawLabel pDrawLabel1 = new DrawLabel();
                pDrawLabel1.SetOrigin(new PointF(originx, originy), gwidth, gheight);
                pDrawLabel1.SetLabel(sList, cList, Alignment.LEFT_UP,
                                     Direction.HORIZONTAL);
                pDrawLabel1.Draw(graphics, width, height);

                // (WL)横軸重なり部分修正
                sList = new List<string>();
                cList = new List<Color>();
                // The caption uses the enum name of the configured unit, so nm gives "(nm)".
                sList.Add("(" + ConfigService.Provider.SysEnv.Application.WLUnit + ")");
                cList.Add(appProp.STGraphDisp.AxisColor);
                DrawLabel pDrawLabel2 = new DrawLabel();
                pDrawLabel2.SetOrigin(new PointF(originx, originy), gwidth, gheight);
                pDrawLabel2.SetLabel(sList, cList, Alignment.RIGHT_DOWN,
                                     Direction.HORIZONTAL);
                pDrawLabel2.Draw(graphics, width, height);

                // ラベル
                sList = new List<string>();
                cList = new List<Color>();
                DrawLabel pDrawLabel = new DrawLabel();
                // Legend with a border and a colour line for each entry.
                pDrawLabel.SetBorderRequest(Required.TRUE);
                pDrawLabel.SetOrigin(new PointF(originx, originy), gwidth, gheight);
                pDrawLabel.SetLineRequest(Required.TRUE);
                // ファイル名
                for (int index = 0; index < props.SpectrumInfo.Count; index ++)
                {
                    if (props.SpectrumInfo[index].Open)
                    {
                        string s = props.SpectrumInfo[index].FileName;
                        // Entries after the first get their coefficient appended: FileName A with
                        // Coeff 0.5 becomes "A (0.5)". The synthetic slot is listed when it is
                        // open, under its own FileName.
                        if (index > 0) // プロファイル比較の係数
                        {
                            s = s + " (" + props.SpectrumInfo[index].Coeff + ")";
                        }
                        sList.Add(s);
                        cList.Add(props.SpectrumInfo[index].GraphColor);
                    }
                }

                pDrawLabel.SetLabel(sList, cList, Alignment.RIGHT_UP,
                                   Direction.HORIZONTAL);
                pDrawLabel.Draw(graphics, width, height);
            }
        }

        /// <summary>ピーク位置を指定してスペクトルを描画するクラス</summary>
        /// <remarks>CalvetixLib.DrawLib.DrawGraphST.SetPeak(string szLabel,double dPeakWL,
        /// double dY, Direction drawXy, Color color)を使用してピーク位置とラベルを表示している。</remarks>
        private void SetPeaks(DrawGraphST drawST, int index, STProps.PeakCompProp props)
        {
            // index refers to SpectrumInfo. dataList lacks the synthetic slot, so any index past 0
            // is shifted down by one when that slot exists. Draw calls this only with 0, where no
            // shift happens.
            if (IsExistCompProfile(props) && index != 0)
            {
                index--; // dataListには合成プロファイルがない
            }
            // ST_PEAKINFOを参照して，ピークを取得する。
            int i, iPeakCount = ((dataList[index] as DataST).DataProp as STDataProcProp).STProcess.PeakInfo.Count;
            // The three arrays hold one label, wavelength and intensity for each PeakInfo entry,
            // in PeakInfo order.
            string[] szLabel = new string[iPeakCount];
            double[] dPeakWL = new double[iPeakCount];
            double[] dPeakInt = new double[iPeakCount];

            for (i = 0; i < ((dataList[index] as DataST).DataProp as STDataProcProp).STProcess.PeakInfo.Count; i++)
            {
                Element element = ((dataList[index] as DataST).DataProp as STDataProcProp).STProcess.PeakInfo[i].Element;
                // Entries without an element keep their position with an empty label, so the three
                // arrays stay aligned.
                if (element == default(Element)) // ピークの情報がない場合は空
                {
                    szLabel[i] = "";
                }
                else
                {
                    // With PkXray the label is the element and the X-ray line name joined by a
                    // space; otherwise it is the element alone.
                    if (props.PkXray) // X線名
                    {
                        szLabel[i] = element.ToString() + " " + ((dataList[index] as DataST).DataProp as STDataProcProp).STProcess.PeakInfo[i].XRayName;
                    }
                    else // 元素のみ
                    {
                        szLabel[i] = element.ToString();
                    }
                }
                dPeakWL[i] = ((dataList[index] as DataST).DataProp as STDataProcProp).STProcess.PeakInfo[i].PeakWL;
                // Peak wavelengths get the same /10 nm conversion as the spectra, so the markers
                // line up with the curve.
                if (ConfigService.Provider.SysEnv.Application.WLUnit == WavelengthUnit.nm)
                {
                    dPeakWL[i] /= 10;
                }
                dPeakInt[i] = ((dataList[index] as DataST).DataProp as STDataProcProp).STProcess.PeakInfo[i].PkIntensity;
            }
            // PkVertical selects vertical label orientation. The marker colour follows the
            // spectrum's colour.
            if (!props.PkVertical) // 横
            {
                drawST.SetPeaks(szLabel, dPeakWL, dPeakInt, Direction.HORIZONTAL, props.SpectrumInfo[index].GraphColor);
            }
            else // 縦
            {
                drawST.SetPeaks(szLabel, dPeakWL, dPeakInt, Direction.VERTICAL, props.SpectrumInfo[index].GraphColor);
            }
        }
        #endregion

        #region プロファイル比較(プロファイル所)

        /// <summary>合成結果データを取り出す</summary>
        /// <param name="wavelength">合成結果の波長　</param>
        /// <param name="intensity">合成結果のカウント　</param>
        /// <remarks>プロファイル比較結果取り込み前提</remarks>
        private static void GetMinMax(double[] wavelength, double[] intensity,
                                      out double wmin, out double wmax, out double imin, out double imax)
        {
            // The maximum trackers start at 0, not at MinValue, so all-negative data reports 0 as
            // its maximum. Empty arrays leave the minima at double.MaxValue. intensity must be at
            // least as long as wavelength.
            wmin = double.MaxValue;
            wmax = 0;
            imin = double.MaxValue;
            imax = 0;
            for (int i = 0; i < wavelength.Length; i++)
            {
                if (wmin > wavelength[i])
                {
                    wmin = wavelength[i];
                }
                if (wmax < wavelength[i])
                {
                    wmax = wavelength[i];
                }
                if (imin > intensity[i])
                {
                    imin = intensity[i];
                }
                if (imax < intensity[i])
                {
                    imax = intensity[i];
                }
            }
        }

        /// <summary>プロファイル比較時に計算によって求められた合成プロファイルをセットする</summary>
        /// <param name="dCompCoeff">各プロファイルのダーク計算後の係数</param>
        /// <remarks>プロファイル比較で求めた係数を使用し、標準試料のバックグラウンドを含めた合成プロファイルを求める</remarks>
        public void SetResultProfile(double[] dCompCoeff)
        {
            // Coefficient layout: outCoef[0] is a constant added at every point, and outCoef[k +
            // 1] weights standard k, which is dataList[k + 1]. nWaveCount is the number of
            // weighted standards.
            double[] outCoef = new double[dCompCoeff.Length];
            dCompCoeff.CopyTo(outCoef, 0);
            int nWaveCount = dCompCoeff.Length - 1;
            gouseiWavelength = null;
            gouseiIntensity  = null;
            // The synthetic profile takes the unknown's wavelength grid, from dataList[0], as its
            // own.
            gouseiWavelength = new double[((dataList[0] as DataST).GetWavelengthArray()).Length];
            gouseiIntensity  = new double[((dataList[0] as DataST).GetIntensityArray(WaveformType.PeakLocationDefocus, (dataList[0] as DataST).XRay.CrystalName)).Length];
            (dataList[0] as DataST).GetWavelengthArray().CopyTo(gouseiWavelength, 0);
            double[][] sDWave = new double[nWaveCount][];
            double[][] sDIntensity = new double[nWaveCount][];
            // プロファイルのバックグラウンド分リサンプリング複数行
            for (int i = 0; i < nWaveCount && i < dataList.Count - 1; i++)
            {
                // Each standard is resampled onto the unknown's wavelength grid, so that index j
                // means the same wavelength in every array. The loop stops at whichever runs out
                // first, coefficients or standards. Unfilled slots in sDIntensity stay null, but
                // the summing loop uses the same bound and never reads them.
                DataCalcLib.Resampling(DataCalcLib.ProfileResamplingType.Step2, (dataList[0] as DataST).GetWavelengthArray(), (dataList[i + 1] as DataST).GetWavelengthArray(), (dataList[i + 1] as DataST).GetIntensityArray(WaveformType.PeakLocationDefocus, ""), ref sDWave[i], ref sDIntensity[i]);
            }
            // 最終バックグラウンド
            for (int j = 0; j < (dataList[0] as DataST).GetIntensityArray(WaveformType.PeakLocationDefocus, (dataList[0] as DataST).XRay.CrystalName).Length; j++)
            {
                // Each point is the constant plus the weighted sum of the resampled standards.
                // Example: coefficients [10, 0.5, 2] with standard values 100 and 30 at j give 10
                // + 50 + 60 = 120. Each resampled array must have an entry for every j of the
                // unknown's intensity array.
                gouseiIntensity[j] = outCoef[0];
                for (int k = 0; k < nWaveCount && k < dataList.Count - 1; k++)
                {
                    gouseiIntensity[j] += sDIntensity[k][j] * outCoef[k + 1];
                }
            }
        }

        /// <summary>合成プロファイルを描画用に作成する</summary>
        public void PeakGouseiMake(STProps.PeakCompProp pkProps)
        {
            STProps.PeakCompProp props = new STProps.PeakCompProp();
            pkProps.CopyTo(props);

            int count = props.SpectrumInfo.Count;
            string[] dataFile = new string[count];
            // dataFile[0] stays null because slot 0, the unknown, is already loaded in
            // dataList[0]. The synthetic slot contributes an empty path.
            for (int i = 1; i < count; i++)
            {
                dataFile[i] = props.SpectrumInfo[i].FilePath;
            }
            _calculationDataList = DataST.OpenDataFiles(DataST.GetDataFiles(dataFile));

            // Every entry except dataList[0] is dropped, and the list is rebuilt from the freshly
            // loaded files.
            for (int k = dataList.Count - 1; k > 0; k--)
            {
                dataList.RemoveAt(k);
            }
            int index = 0;
            for (var i = 1; i < count; i++)
            {
                // Loaded entries are matched to slots in order, skipping slots with no path. This
                // relies on _calculationDataList holding one DataST for each non-empty path, in
                // the same order.
                if (!string.IsNullOrEmpty(props.SpectrumInfo[i].FilePath))
                {
                    DataST prof = _calculationDataList[index];
                    dataList.Add(prof);
                    index++;
                }
            }
            // With only the unknown (count 1), the synthetic arrays are left as they were.
            if (1 < count)
            {
                if (IsExistCompProfile(props))
                {
                    // dCoef[0] comes from SpectrumInfo[1], the synthetic slot, and becomes the
                    // constant term. dCoef[i] comes from SpectrumInfo[i + 1] for each loaded
                    // standard. Text that fails to parse yields 0, because TryParse sets its
                    // output to 0 on failure. Example: two standards give index 2 and three
                    // coefficients, from slots 1 to 3.
                    double[] dCoef = new double[index + 1];
                    for (int i = 0; i < index + 1; i++)
                    {
                        double bufCoef = 0;
                        double.TryParse(props.SpectrumInfo[i + 1].Coeff, out bufCoef);
                        dCoef[i] = bufCoef;
                    }
                    SetResultProfile(dCoef);
                }
                else
                {
                    // Clearing both arrays makes Draw skip the synthetic curve.
                    gouseiIntensity = null;
                    gouseiWavelength = null;
                }
            }
        }

        /// <summary>合成プロファイルを保存する</summary>
        public void PeakGouseiSave(STProps.PeakCompProp peakProp)
        {
            var pSampleProp = new SampleProp();
            // The unknown's path is split on backslashes, and its last folders are read as group,
            // sample and subset. Example: R\G\S\U\f splits into five parts, giving group G, sample
            // S, subset U and base folder R. At least four parts are needed, or indexing fails.
            var strPath = dataList[0].DataFile.FilePath.Split('\\');
            pSampleProp.GroupName = strPath[strPath.Length - 4];
            pSampleProp.SampleName = strPath[strPath.Length - 3];
            pSampleProp.SubsetName = strPath[strPath.Length - 2];
            pSampleProp.SampleComment = dataList[0].DataFile.Props.Comment;
            pSampleProp.Analyzer = ServiceBase<UserService>.Provider.CurrentUser.Name;
            // Only the text before the first dot of SavePath is used as the file name, so "a.b.c"
            // gives "a".
            string[] subStrPath = peakProp.SavePath.Split('.');
            pSampleProp.FileName = subStrPath[0];
            pSampleProp.TimeStamp = DataFileNameTimeStamp.None;
            string strBuf = string.Empty;
            // Rebuilds the folder above the group from the leading parts, joined with backslashes.
            for (int index = 0; index < strPath.Length - 4; index++)
            {
                if (strBuf != string.Empty)
                {
                    strBuf = strBuf + "\\" + strPath[index];
                }
                else
                {
                    strBuf = strPath[index];
                }
            }
            // The new data reuses the unknown's measurement condition and the current synthetic
            // arrays. The returned object is closed right after it is created.
            var pDataSTProp = MeasureSimulate.CreateST(pSampleProp,
                                  dataList[0].DataFile.Condition as CondSTProp,
                                  gouseiWavelength,
                                  gouseiIntensity,
                                  strBuf);
            pDataSTProp.Close();
        }

        /// <summary>波形合成を実行する</summary>
        public List<double> PeakGouseiCals()
        {
            var responce = new List<double>();
            var pWaveSyn = new WavySynthesisLib();
            int nCounter = dataList.Count;
            //標準試料波形セット
            for (int n = 1; n < nCounter; n++)
            {
                // Standards are registered with 1-based numbers that match their dataList
                // position. The unknown is dataList[0], and its intensity is read with its crystal
                // name, while the standards pass an empty string.
                pWaveSyn.SetStandardProfile(n,
                                            (dataList[n] as DataST).GetWavelengthArray().Length,
                                            (dataList[n] as DataST).GetWavelengthArray(),
                                            (dataList[n] as DataST).GetIntensityArray(WaveformType.PeakLocationDefocus, ""));
            }

            // 未知試料波形セット
            pWaveSyn.SetUnknownProfile((dataList[0] as DataST).GetWavelengthArray().Length,
                                       (dataList[0] as DataST).GetWavelengthArray(),
                                       (dataList[0] as DataST).GetIntensityArray(WaveformType.PeakLocationDefocus, (dataList[0] as DataST).XRay.CrystalName));

            // Calculation runs before any result is read. The result profile is written into
            // gouseiWavelength and gouseiIntensity, replacing whatever SetResultProfile produced.
            pWaveSyn.Calculation();
            pWaveSyn.GetResultProfile(gouseiCoef, ref gouseiWavelength, ref gouseiIntensity);
            // If GetCoefficient reports failure, the returned list is empty.
            if (pWaveSyn.GetCoefficient(ref gouseiCoef))
            {
                for (int i = 0; i < gouseiCoef.Length; i++)
                {
                    responce.Add(gouseiCoef[i]);
                }
            }
            return responce;
        }

        /// <summary>プロファイル比較の合成プロファイルがスペクトルに入っているか確認する</summary>
        public bool IsExistCompProfile(STProps.PeakCompProp props)
        {
            // The synthetic slot is recognised by SpectrumInfo[1] having exactly an empty
            // FilePath. A null path, or a list with one entry, gives false.
            if (props.SpectrumInfo.Count > 1 && props.SpectrumInfo[1].FilePath == string.Empty)
                return true;
            return false;
        }
        #endregion
    }
}

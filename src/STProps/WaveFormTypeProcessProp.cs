/*
 * Holds waveform-processing settings: smoothing flags and counts, background-removal flags, four
 * double values and a list of SpectralGraphSettingProp rows. All of them are stored by Item key in
 * the inherited indexer. SpectralGraphSettingProp, defined below, is the row type, with an Slno
 * int, a WaveLength and an Intensity, each read and written the same way.
 */
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data.STProps
{
    [PropsClass()]
    public class WaveFormTypeProcessProp : PropsBase
    {
        [PropsEnum()]
        public enum Item
        {
            /// <summary>
            /// Smoothing, RemoveBckGrnd and BGRemove are three separate bool entries, and setting
            /// one does not change the others in this class.
            /// </summary>
            [PropItem(typeof(bool))] Smoothing,
            /// <summary>
            /// Degree, Points and Counts are plain ints with no range check here, and Mode is
            /// unboxed to SmoothingMethod on every read.
            /// </summary>
            [PropItem(typeof(int))] Degree,
            [PropItem(typeof(SmoothingMethod))] Mode,
            [PropItem(typeof(int))] Points,
            [PropItem(typeof(int))] Counts,
            [PropItem(typeof(bool))] RemoveBckGrnd,
            [PropItem(typeof(bool))] BGRemove,
            /// <summary>
            /// The Plus and Minus values for wave length and intensity are four independent
            /// doubles; nothing here keeps them in pairs or puts them in order.
            /// </summary>
            [PropItem(typeof(double))] WaveLenBGPlus,
            [PropItem(typeof(double))] WaveLenBGMinus,
            [PropItem(typeof(double))] IntensityBGPlus,
            [PropItem(typeof(double))] IntensityBGMinus,
            [PropList(typeof(SpectralGraphSettingProp))] SpectralGraphSetting

        }

        public WaveFormTypeProcessProp() :
            base(typeof(Item), "1.00")
        {
        }

        public bool Smoothing
        {
            get { return (bool)this[Item.Smoothing]; }
            set { this[Item.Smoothing] = value; }
        }

        public int Degree
        {
            get { return (int)this[Item.Degree]; }
            set { this[Item.Degree] = value; }
        }

        public SmoothingMethod Mode
        {
            get { return (SmoothingMethod)this[Item.Mode]; }
            set { this[Item.Mode] = value; }
        }

        public int Points
        {
            get { return (int)this[Item.Points]; }
            set { this[Item.Points] = value; }
        }

        public int Counts
        {
            get { return (int)this[Item.Counts]; }
            set { this[Item.Counts] = value; }
        }

        public bool RemoveBckGrnd
        {
            get { return (bool)this[Item.RemoveBckGrnd]; }
            set { this[Item.RemoveBckGrnd] = value; }
        }

        public bool BGRemove
        {
            get { return (bool)this[Item.BGRemove]; }
            set { this[Item.BGRemove] = value; }
        }

        public double WaveLenBGPlus
        {
            get { return (double)this[Item.WaveLenBGPlus]; }
            set { this[Item.WaveLenBGPlus] = value; }
        }
        
        public double WaveLenBGMinus
        {
            get { return (double)this[Item.WaveLenBGMinus]; }
            set { this[Item.WaveLenBGMinus] = value; }
        }
        
        public double IntensityBGPlus
        {
            get { return (double)this[Item.IntensityBGPlus]; }
            set { this[Item.IntensityBGPlus] = value; }
        }
        
        public double IntensityBGMinus
        {
            get { return (double)this[Item.IntensityBGMinus]; }
            set { this[Item.IntensityBGMinus] = value; }
        }

        /// <summary>
        /// Getter only: the row list is changed in place through the returned
        /// PropsList&lt;SpectralGraphSettingProp&gt; and is never replaced through this class.
        /// </summary>
        public PropsList<SpectralGraphSettingProp> SpectralGraphSetting
        {
            get { return (PropsList<SpectralGraphSettingProp>)this[Item.SpectralGraphSetting]; }
        }
    }

    [PropsClass()]
    public class SpectralGraphSettingProp : PropsBase
    {
        [PropsEnum()]
        public enum Item
        {
            /// <summary>
            /// Slno is a plain int entry, and nothing in this class keeps it unique or in step with
            /// the row's position in the list.
            /// </summary>
            [PropItem(typeof(int))] Slno,
            [PropItem(typeof(double))] WaveLength,
            [PropItem(typeof(double))] Intensity

        }

        public SpectralGraphSettingProp() :
            base(typeof(Item), "1.00")
        {
        }

        public int Slno
        {
            get { return (int)this[Item.Slno]; }
            set { this[Item.Slno] = value; }
        }

        public double WaveLength
        {
            get { return (double)this[Item.WaveLength]; }
            set { this[Item.WaveLength] = value; }
        }

        public double Intensity
        {
            get { return (double)this[Item.Intensity]; }
            set { this[Item.Intensity] = value; }
        }
    }
}

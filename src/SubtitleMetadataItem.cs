/*
 * Holds one subtitle cue, its text and the interval in whole seconds during which it is shown;
 * CheckTime tests whether a playback time falls inside that interval.
 */
using System;

namespace LandeRa.Code
{
    public class SubtitleMetadataItem
    {
        #region Properties

        private string _text;
        /// <summary>
        /// Gets or sets Text.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        private TimeSpan _end;
        /// <summary>
        /// Gets or sets End.
        /// </summary>
        public TimeSpan End
        {
            get { return _end; }
            set { _end = value; }
        }

        private TimeSpan _begin;
        /// <summary>
        /// Gets or sets Begin.
        /// </summary>
        public TimeSpan Begin
        {
            get { return _begin; }
            set { _begin = value; }
        }

        #endregion
        #region Constructors & Destructors
        public SubtitleMetadataItem() { }
        public SubtitleMetadataItem(string text, string begin, string end, int offset)
        {
            Text = text;
            
                // en-US makes the dot the decimal separator whatever the system culture is; a
                // value that fails to parse stays 0.
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
                double beginSeconds = 0;
                double endSeconds = 0;
                double.TryParse(begin, System.Globalization.NumberStyles.Any, ci, out beginSeconds);
                double.TryParse(end, System.Globalization.NumberStyles.Any, ci, out endSeconds);
                // Fractions are truncated before offset is subtracted: begin 12.7 with offset 2
                // gives 10 seconds, and a result below zero gives a negative TimeSpan.
                Begin = new TimeSpan(0, 0, 0, ((int)beginSeconds) - offset);
                End = new TimeSpan(0, 0, 0, ((int)endSeconds) - offset);

        }
        #endregion
        #region Methods

        public bool CheckTime(TimeSpan time)
        {
            // Both ends are inclusive, so a time equal to End still matches.
            if (time >= Begin && time <= End)
                return true;

            return false;
        }

        #endregion
    }
}

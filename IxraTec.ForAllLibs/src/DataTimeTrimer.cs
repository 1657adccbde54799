/*
 * Splits a raw time text into a clock part and a minutes value, with the formatting handed to an
 * IRtThisRunner. The constructor does all the parsing once. Time, TrimTime, Result and Minutes
 * then hold the outcome. The ConcatMinutesString overloads pass Minutes, with either the stored
 * TrimTime or a caller-supplied one, back to the runner to build display text.
 */
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs.Faces;

namespace IxraTec.ForAllLibs
{
    public class DataTimeTrimer
    {
        private IRtThisRunner Runner { get; set; }
        public string Time { get; set; }
        public string TrimTime { get; set; }

        public bool Result { get; set; }

        public TimeSpanner Minutes { get; private set; }

        public DataTimeTrimer(IRtThisRunner runner, string timeOrg, bool replaceTimeHiven, bool convertTimeZoneInfo, char split = ' ')
        {
            Runner = runner;
            Trim(timeOrg, replaceTimeHiven, convertTimeZoneInfo, split);
        }

        /// <summary>
        /// Result is reset first, so it reports only this call. It becomes true only when the split
        /// gives a second piece.
        /// </summary>
        private bool Trim(string timeOrg, bool replaceTimeHiven, bool convertTimeZoneInfo, char split = ' ')
        {
            Result = false;
            // Prefixing string.Empty turns a null input into an empty string, so Trim and Split
            // never see null.
            Time = (string.Empty + timeOrg).Trim();
            if (replaceTimeHiven)
            {
                Time = Time.Replace("-", " ");
            }
            TrimTime = string.Empty;
            string[] data = Time.Split(split);
            // Example: " ab 10:30 " is trimmed to "ab 10:30" and splits on ' ' into
            // ["ab","10:30"]. TrimTime starts as "10:30" before SplitTime. With two spaces, "ab
            // 10:30" gives an empty second piece, but Result is still true.
            if (!EvroLio.Utils.CollectionHelper.IsNullOrEmpty(data) && data.Length >= 2)
            {
                TrimTime = (string.Empty + data[1]).Trim();
                TrimTime = Runner.SplitTime(TrimTime);
                Result = true;
            }
            // When Time is blank, Minutes is never assigned and stays null from construction.
            if (!string.IsNullOrWhiteSpace(Time))
            {
                Minutes = Runner.EtaToMinuteString(Time, convertTimeZoneInfo);
            }
            return Result;
        }

        public string ConcatMinutesString()
        {
            return Runner.ConcatMinutesString(Minutes, TrimTime);
        }

        public string ConcatMinutesString(string trimTime)
        {
            return Runner.ConcatMinutesString(Minutes, trimTime);
        }
    }
}

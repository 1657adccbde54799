/*
 * Pairs a menu label with a ResMenuTraffices value for binding. Each setter stores the new value
 * and then raises a change notification that carries the property's name.
 */
using EvroLio.Utils.Classes;
using HKTrafficFaceLibs.FaceLibs;

namespace STraffic.STrafficLibs
{
    /// <summary>
    /// 文字菜單交通工具
    /// </summary>
    public class TextMenuTraffice : NotifyPropertyChangedBase
    {
        /// <summary>
        /// 文字
        /// </summary>
        private string text = string.Empty;

        /// <summary>
        /// 交通工具
        /// </summary>
        private ResMenuTraffices rtf = ResMenuTraffices.None;

        /// <summary>
        /// 文字
        /// </summary>
        public string Text
        {
            get => this.text;
            set
            {
                // The field is written before notifying, so handlers that read Text see the new
                // value. Rtf's setter keeps the same order.
                this.text = value;
                base.OnPropertyChanged(nameof(this.Text));
            }
        }

        /// <summary>
        /// 交通工具
        /// </summary>
        public ResMenuTraffices Rtf
        {
            get => this.rtf;
            set
            {
                this.rtf = value;
                base.OnPropertyChanged(nameof(this.Rtf));
            }
        }

        /// <summary>
        /// 文字菜單交通工具
        /// </summary>
        /// <param name="t">文字</param>
        /// <param name="rpt">特定交通工具</param>
        public TextMenuTraffice(string t, ResMenuTraffices rpt)
        {
            // Because these assignments go through the properties rather than the fields, both
            // change notifications fire here as well.
            this.Text = t;
            this.Rtf  = rpt;
        }
    }
}

/*
 * Holds the display state of one QR code for data binding: its address, whether it is shown, its
 * type, its source and whether an icon appears. Each setter stores the value first and then raises
 * PropertyChanged through the MvvmLight base class, so bound WPF views refresh. No setter checks
 * or converts its value, and none touches another property, so they can be set in any order.
 */
using LORVETRO.Common.Log;
using GalaSoft.MvvmLight;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LORVETRO.UI.View.Views.Home.Control
{
    /// <summary>
    /// 二维码数据信息
    /// </summary>
    public class QoCodeData : ViewModelBase
    {
        private string url;

        /// <summary>
        /// 二维码地址
        /// </summary>
        public string Url
        {
            get { return url; }
            set
            {
                url = value;
                // The string must match the property name exactly, or bindings on Url will not
                // refresh. The event fires on every assignment, even when the value is unchanged.
                RaisePropertyChanged("Url");
            }
        }

        private bool isShow;
        /// <summary>
        /// 二维码是否显示
        /// </summary>
        public bool IsShow
        {
            get { return isShow; }
            set
            {
                isShow = value;
                RaisePropertyChanged("IsShow");
            }
        }

        private int type;
        /// <summary>
        /// 二维码类型
        /// </summary>
        public int Type
        {
            get { return type; }
            set
            {
                type = value;
                RaisePropertyChanged("Type");
            }
        }

        private int source;
        /// <summary>
        /// 二维码来源
        /// </summary>
        public int Source
        {
            get { return source; }
            set
            {
                source = value;
                RaisePropertyChanged("Source");
            }
        }

        private bool isShowIcon;
        /// <summary>
        /// 是否显示图标
        /// </summary>
        public bool IsShowIcon
        {
            get { return isShowIcon; }
            set
            {
                isShowIcon = value;
                RaisePropertyChanged("IsShowIcon");
            }
        }
    }
}

/*
 * A lazily created singleton that maps an integer Type to an IConsult controller and caches each
 * created controller in a dictionary. Type 1, the default, is the only value that yields a
 * controller, a VideoConsultImp. Any other value yields null and is not cached.
 * SetVideoParentControl stores the host element and then passes it to the controller for the
 * current Type.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LORVETRO.Common.Log;

namespace LORVETRO.UI.View
{
    /// <summary>
    /// 类说明：视频问诊管理者。
    /// </summary>
    public class ConsultManager
    {
        /// <summary>
        /// Defaults to 1, so ConsultController yields a VideoConsultImp without anyone setting
        /// Type.
        /// </summary>
        private int type = 1;
        private static ConsultManager instance;
        /// <summary>
        /// Keyed by Type. It is filled only when ConsultController is first read for a type, and a
        /// cached controller is never removed.
        /// </summary>
        private Dictionary<int, IConsult> Controllers;
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// 属性说明： 类型。
        /// </summary>
        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// 属性说明： 视频问诊管理者对象。
        /// </summary>
        public IConsult ConsultController
        {
            get
            {
                IConsult result;
                if (Controllers.ContainsKey(Type))
                {
                    result = Controllers[Type];
                }
                else
                {
                    if (Type == 1)
                    {
                        result = new VideoConsultImp();
                    }
                    else
                    {
                        // Unsupported types return before the Add, so each read for such a type
                        // returns null again.
                        return null;
                    }
                    // Later reads for the same Type get this same instance.
                    Controllers.Add(Type, result);
                }
                return result;
            }
        }

        /// <summary>
        /// 属性说明： 视频问诊管理者单例对象。
        /// </summary>
        public static ConsultManager Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        instance = new ConsultManager();
                    }
                }
                return ConsultManager.instance;
            }
        }

        // 属性说明： 视频问诊控件对象。
        public FrameworkElement _videoArea;                   //绑定视频问诊控件

        /// <summary>
        /// 构造函数说明： 视频问诊管理者构造函数。
        /// </summary>
        private ConsultManager()
        {
            this.Controllers = new Dictionary<int, IConsult>();
        }

        /// <summary>
        /// 函数说明： 视频问诊控件绑定函数。
        /// </summary>
        public void SetVideoParentControl(FrameworkElement element)
        {
            _videoArea = element;
            // The getter runs twice here. The first read creates and caches the controller, and
            // the second read returns that cached one. VideoConsultImp.SetVideoParentControl
            // ignores a null element but still clears its stored window handles.
            if (this.ConsultController != null)
            {
                this.ConsultController.SetVideoParentControl(element);
            }
        }
    }
}

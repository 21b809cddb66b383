using UnityEngine;

namespace SimpleFramework.Manager {
    /// <summary>
    /// 面板类型
    /// </summary>
    public enum PanelType {
        /// <summary>
        /// 通用
        /// </summary>
        common = 0,
        /// <summary>
        /// 层级一
        /// </summary>
        level1 = 1 << 0,
        /// <summary>
        /// 层级二
        /// </summary>
        level2 = 1 << 1,
        /// <summary>
        /// 层级三
        /// </summary>
        level3 = 3,
        /// <summary>
        /// 层级四
        /// </summary>
        level4 = 4,
        /// <summary>
        /// 弹窗形式
        /// </summary>
        pop = 11,
    }

    /// <summary>
    /// 场景类型
    /// </summary>
    enum SceneType {
        /// <summary>
        /// 大厅
        /// </summary>
        lobby = 1,
    }

    /// <summary>
    /// socket连接类型
    /// </summary>
    enum NetType {
        /// <summary>
        /// outer is 0 and inner is 1. outer is also default(NetType), so an unset field reads as
        /// outer.
        /// </summary>
        outer,
        inner,
    }

    /// <summary>
    /// 游戏画质
    /// </summary>
    public enum GameQuality {
        /// <summary>
        /// 未设置
        /// </summary>
        none = 0,
        /// <summary>
        /// 低
        /// </summary>
        low,
        /// <summary>
        /// 中
        /// </summary>
        normal,
        /// <summary>
        /// 高
        /// </summary>
        good,
    }

    /// <summary>
    /// 定时广播执行驱动
    /// </summary>
    public interface ITimerBehaviour {
        /// <summary>
        /// Driver
        /// </summary>
        void TimerUpdate();
    }

    /// <summary>
    /// 检查资源更新时回调
    /// </summary>
    /// <param name="b">有更新或者失败</param>
    public delegate void OnCheckAssetOver(bool b);
}

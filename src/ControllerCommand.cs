    /// <summary>
    /// Base command whose virtual Execute does nothing, for subclasses to override with their own
    /// handling of a message.
    /// </summary>
    public class ControllerCommand : ICommand
    {
        public ControllerCommand()
            : base()
        {
        }

        /// <summary>
        /// 实例化后被自动调用
        /// </summary>
        /// <param name="message">消息</param>
        public virtual void Execute(IMessage message)
        {

        }

    }

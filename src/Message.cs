using System;

    /// <summary>
    /// 消息对象
    /// </summary>
    public class Message : IMessage
    {
        /// <summary>
        /// Name is fixed at construction. Body and Type can be replaced later through their
        /// setters.
        /// </summary>
        private string m_name;
        private string m_type;
        private object m_body;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">消息标记</param>
        public Message(string name) :
            this(name, null, null)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">消息标记</param>
        /// <param name="body">消息携带数据</param>
        public Message(string name, object body) :
            this(name, body, null)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">消息标记</param>
        /// <param name="body">消息携带数据</param>
        /// <param name="type">消息类型</param>
        public Message(string name, object body, string type)
        {
            // The shorter constructors pass null for body and type, so both may be null.
            m_name = name;
            m_body = body;
            m_type = type;
        }

        /// <summary>
        /// 对象转字符
        /// </summary>
        /// <returns>返回字符串</returns>
        public override String ToString()
        {
            // A missing body or type prints as the word null, giving "\nBody:null\nType:null"
            // after the name.
            String msg = "Notification Name: " + Name;
            msg += "\nBody:" + ((Body == null) ? "null" : Body.ToString());
            msg += "\nType:" + ((Type == null) ? "null" : Type);
            return msg;
        }

        /// <summary>
        /// 消息标记
        /// </summary>
        public virtual String Name
        {
            // The properties are virtual, so a derived message can supply its own name, body or
            // type.
            get { return m_name; }
        }

        /// <summary>
        /// 消息携带数据
        /// </summary>
        public virtual object Body
        {
            get { return this.m_body; }
            set { this.m_body = value; }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        public virtual String Type
        {
            get { return m_type; }
            set { m_type = value; }
        }
    }

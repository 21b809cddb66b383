using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Command and manager registry. Commands are registered by name with their type and a new
/// instance runs each message; managers are registered by name (ManagerName) and fetched back
/// with GetManager. Manager components live on the scene object "GameManager".
/// </summary>
public class Facade
{
    protected Dictionary<string, Type> m_Commands = new Dictionary<string, Type>();
    protected Dictionary<string, object> m_Managers = new Dictionary<string, object>();
    private GameObject m_GameManager;

    protected Facade()
    {
        InitFramework();
    }

    protected virtual void InitFramework()
    {
    }

    /// <summary>
    /// The object that holds the manager components; created when the scene has none.
    /// </summary>
    GameObject AppGameManager
    {
        get
        {
            if (m_GameManager == null) m_GameManager = GameObject.Find("GameManager");
            if (m_GameManager == null) m_GameManager = new GameObject("GameManager");
            return m_GameManager;
        }
    }

    public virtual void RegisterCommand(string commandName, Type commandType)
    {
        m_Commands[commandName] = commandType;
    }

    public virtual void RemoveCommand(string commandName)
    {
        m_Commands.Remove(commandName);
    }

    public void RemoveMultiCommand(params string[] commandNames)
    {
        foreach (string name in commandNames) RemoveCommand(name);
    }

    /// <summary>
    /// Runs the command registered under the name with the body wrapped in a Message; a name
    /// with no command is ignored.
    /// </summary>
    public void SendMessageCommand(string message, object body = null)
    {
        Type commandType;
        if (!m_Commands.TryGetValue(message, out commandType)) return;
        ICommand command = (ICommand)Activator.CreateInstance(commandType);
        command.Execute(new Message(message, body));
    }

    public void AddManager(string typeName, object obj)
    {
        m_Managers[typeName] = obj;
    }

    /// <summary>
    /// Registers the GameManager object's component of type T, adding it when missing.
    /// </summary>
    public T AddManager<T>(string typeName) where T : Component
    {
        object existing;
        if (m_Managers.TryGetValue(typeName, out existing) && existing as T != null) return (T)existing;
        T component = AppGameManager.GetComponent<T>();
        if (component == null) component = AppGameManager.AddComponent<T>();
        m_Managers[typeName] = component;
        return component;
    }

    public T GetManager<T>(string typeName) where T : class
    {
        object manager;
        return m_Managers.TryGetValue(typeName, out manager) ? manager as T : null;
    }
}

/// <summary>
/// A command that the Facade creates afresh for each message sent under its name.
/// </summary>
public interface ICommand
{
    void Execute(IMessage message);
}

/// <summary>
/// A named message with an optional body and type, as Message implements it.
/// </summary>
public interface IMessage
{
    string Name { get; }
    object Body { get; set; }
    string Type { get; set; }
}

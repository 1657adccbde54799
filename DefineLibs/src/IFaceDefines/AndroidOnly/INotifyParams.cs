/*
 * Declares read-only app name, title and text for a notification.
 */
namespace DefineLibs.IFaceDefines.AndroidOnly;

public interface INotifyParams
{
    string AppName { get; }
    string Title { get; }
    string Text { get; }
}

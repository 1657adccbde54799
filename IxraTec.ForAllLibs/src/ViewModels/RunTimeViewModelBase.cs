/*
 * Base view model that OwpViewModel builds on. It holds the runner passed in at construction and a
 * set of bindable titles, messages and flags, each written through SetProperty. It also offers
 * helpers to test for a network error message, to pick a title and to copy a list into an
 * ObservableCollection for binding.
 */
using ClassLibs.ClassLib;

using HKTrafficFaceLibs.FaceLibs.Faces;

using Microsoft.Maui.Controls;

using EvroLio.Utils;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace IxraTec.ForAllLibs.ViewModels
{
public class RunTimeViewModelBase : ViewModelBase
{
    protected IRtThisRunner RtThisRunner
    {
        get => rtThisRunner;
        private set => SetProperty(ref rtThisRunner, value);
    }

    /// <summary>
    /// Removing the handler before adding it keeps it attached only once. The runner is assigned
    /// last, so any change notification from that assignment reaches the handler.
    /// </summary>
    protected RunTimeViewModelBase(IRtThisRunner rtThisRunner)
    {
        PropertyChanged -= RunTimeViewModelBase_PropertyChanged;
        PropertyChanged += RunTimeViewModelBase_PropertyChanged;
        RtThisRunner = rtThisRunner;
    }

    private void RunTimeViewModelBase_PropertyChanged
        (object? sender, PropertyChangedEventArgs e)
    {
    }

    #region Properties

    private IRtThisRunner rtThisRunner;
    private bool isNetContected;
    private bool isRunning;
    public bool IsRunning
    {
        get => isRunning;
        set => SetProperty(ref isRunning, value);
    }

    private string title1 = string.Empty;
    private string title2 = string.Empty;
    private string title3 = string.Empty;
    private string title4 = string.Empty;
    private string title5 = string.Empty;
    private string title6 = string.Empty;

    public string Title1
    {
        get => title1;
        set => SetProperty(ref title1, value);
    }

    public string Title2
    {
        get => title2;
        set => SetProperty(ref title2, value);
    }

    public string Title3
    {
        get => title3;
        set => SetProperty(ref title3, value);
    }

    public string Title4
    {
        get => title4;
        set => SetProperty(ref title4, value);
    }

    public string Title5
    {
        get => title5;
        set => SetProperty(ref title5, value);
    }

    public string Title6
    {
        get => title6;
        set => SetProperty(ref title6, value);
    }

    /// <summary>
    /// Stored flag only; IsNetError does not consult it.
    /// </summary>
    public bool IsNetContected
    {
        get => isNetContected;
        set => SetProperty(ref isNetContected, value);
    }

    private string message1 = string.Empty;
    public string Message1
    {
        get => message1;
        set => SetProperty(ref message1, value);
    }

    private string netMessage = string.Empty;
    public string NetMessage
    {
        get => netMessage;
        set => SetProperty(ref netMessage, value);
    }
    #endregion Properties

    /// <summary>
    /// Counts any non-blank NetMessage as an error, so setting it to empty or whitespace ends the
    /// error state.
    /// </summary>
    public bool IsNetError()
    {
        if (!string.IsNullOrWhiteSpace(NetMessage))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns src when title is blank or src differs from Title1, and keeps title otherwise. For
    /// example, with Title1 "A", SetTitle("x", "A") gives "x" and SetTitle("", "A") gives "A".
    /// </summary>
    protected string SetTitle(string title, string src)
    {
        string str;
        str = title;

        if (string.IsNullOrWhiteSpace(title))
        {
            str = src;
        }

        if (src != Title1)
        {
            str = src;
        }
        return str;
    }

    /// <summary>
    /// Copies the items in order and skips nulls, so [a, null, b] gives [a, b]. A null or empty
    /// list yields an empty collection, never null.
    /// </summary>
    public static ObservableCollection<T> To<T>(IList<T> list)
    {
        ObservableCollection<T> source = new ObservableCollection<T>();

        if (!CollectionHelper.IsNullOrEmpty(list))
        {
            foreach (T item in list)
            {
                if (item != null)
                {
                    source.Add(item);
                }
            }
        }

        return source;
    }
}
}

/*
 * Holds four text-item lists as bindable properties whose setters call SetProperty; all four start
 * as empty lists rather than null. The fourth list holds TextItem10 items and the other three
 * TextItem, and the constructor only passes the runner to RunTimeViewModelBase.
 */
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs.Faces;

using System.Collections.Generic;

namespace IxraTec.ForAllLibs.ViewModels
{
public class OwpViewModel : RunTimeViewModelBase
{
    private IList<TextItem> itemsSource1 = new List<TextItem>();
    private IList<TextItem> itemsSource2 = new List<TextItem>();
    private IList<TextItem> itemsSource3 = new List<TextItem>();
    private IList<TextItem10> itemsSource4 = new List<TextItem10>();

    public OwpViewModel(IRtThisRunner rtThisRunner) : base(rtThisRunner)
    {
    }

    public IList<TextItem> ItemsSource1
    {
        get => itemsSource1;
        set => SetProperty(ref itemsSource1, value);
    }

    public IList<TextItem> ItemsSource2
    {
        get => itemsSource2;
        set => SetProperty(ref itemsSource2, value);
    }

    public IList<TextItem> ItemsSource3
    {
        get => itemsSource3;
        set => SetProperty(ref itemsSource3, value);
    }

    public IList<TextItem10> ItemsSource4
    {
        get => itemsSource4;
        set => SetProperty(ref itemsSource4, value);
    }
}
}

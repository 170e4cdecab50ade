/// <summary>
/// Contract for views that load, unload and update from one boolean flag.
/// </summary>
public interface ISampleAppUIView
{
    void LoadView();
    void UnLoadView();
    void UpdateUI(bool tf);
}

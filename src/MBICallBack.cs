/// <summary>
/// Interface with a single no-argument callback that implementers must provide.
/// </summary>
public interface MBICallBack
{
    void MBCallBack1();
}

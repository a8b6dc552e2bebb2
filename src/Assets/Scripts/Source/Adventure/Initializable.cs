/// <summary>
/// One Init method for objects that need setup before use.
/// </summary>
public interface Initializable
{
	void Init();
}

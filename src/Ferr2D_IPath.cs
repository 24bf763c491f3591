/// <summary>
/// Single-method contract: Build, with a flag requesting a full rebuild.
/// </summary>
public interface Ferr2D_IPath
{
	void Build(bool aFullRebuild);
}

/*
 * Option enums for building impostors: cut mode, output folders, image formats, impostor shapes,
 * LOD replacement, overrides, render pipeline, maps and texture settings.
 */
namespace AmplifyImpostors
{
	public enum CutMode
	{
		Automatic,
		Manual
	}

	/// <summary>
	/// Each buffer is its own bit, so AlbedoAlpha | NormalDepth is 5.
	/// </summary>
	[System.Flags]
	public enum DeferredBuffers
	{
		AlbedoAlpha = 1 << 0,
		SpecularSmoothness = 1 << 1,
		NormalDepth = 1 << 2,
		EmissionOcclusion = 1 << 3
	}

	public enum FolderMode
	{
		RelativeToPrefab,
		Global
	}

	public enum ImageFormat
	{
		PNG = 0,
		TGA = 1
	}

	public enum ImpostorType
	{
		Spherical = 0,
		Octahedron = 1,
		HemiOctahedron = 2
	}

	public enum LODReplacement
	{
		DoNothing,
		ReplaceCulled,
		ReplaceLast,
		ReplaceAllExceptFirst,
		ReplaceSpecific,
		ReplaceAfterSpecific,
		InsertAfter
	}

	/// <summary>
	/// Single-bit values let several overrides be set at once; NameSuffix | FileFormat is 34.
	/// </summary>
	[System.Flags]
	public enum OverrideMask
	{
		OutputToggle = 1 << 0,
		NameSuffix = 1 << 1,
		RelativeScale = 1 << 2,
		ColorSpace = 1 << 3,
		QualityCompression = 1 << 4,
		FileFormat = 1 << 5
	}

	public enum RenderPipelineInUse
	{
		None,
		LW,
		HD,
		Custom
	}

	public enum RenderingMaps
	{
		Standard = 0,
		Custom = 1
	}

	public enum TextureChannels
	{
		RGBA,
		RGB
	}

	/// <summary>
	/// Numbers are explicit and not in order of strength: Low is 3, after High.
	/// </summary>
	public enum TextureCompression
	{
		None = 0,
		Normal = 1,
		High = 2,
		Low = 3
	}

	/// <summary>
	/// Values double from 1 to 8.
	/// </summary>
	public enum TextureScale
	{
		Full = 1,
		Half = 2,
		Quarter = 4,
		Eighth = 8
	}
}

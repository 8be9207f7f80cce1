/// <summary>
/// The namespace of the project's Unity helpers (Main imports it).
/// </summary>
namespace unityTool
{
}

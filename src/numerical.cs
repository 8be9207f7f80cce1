/// <summary>
/// The namespace of the project's number helpers (QuitBox imports it).
/// </summary>
namespace numerical
{
}

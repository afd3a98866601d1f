/// <summary>
/// Four files import this namespace; nothing in it is used.
/// </summary>
namespace Logic
{
}

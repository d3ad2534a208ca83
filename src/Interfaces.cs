// The Equip screen imports this namespace; nothing of it is referenced by name.
namespace BELVODOR.Common.Interfaces
{
}

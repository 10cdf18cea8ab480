// Namespaces that using directives of this library name and no type declares; an empty
// declaration counts only inside its own assembly.
namespace Dranera.Troopers.Common.SoldierNaming
{
}

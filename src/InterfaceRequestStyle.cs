/*
 * Picks how elaborate a request window is; values are exclusive, not flags.
 */
namespace BRASATEC.Application 
{
/// <summary>
/// Valid styles for an interface request
/// </summary>

public enum InterfaceRequestStyle
{
   Simple      = 0,
   Extended    = 1,
   ChoiceList  = 2,
}
}

/*
 * Combinable bit flags choosing which standard buttons a request shows, plus an optional warning
 * sign.
 */
namespace BRASATEC.Application {

/// <summary>
/// Options for an interface request.
/// These are used to specify the buttons.
/// </summary>

[System.Flags]
public enum InterfaceRequestOptions
{
   Reserved       = 0,

   OK             = 1,   // Standard buttons
   Cancel         = 2,
   OKCancel       = 4,
   YesNo          = 8,
   YesNoCancel    = 16,
   /// <summary>
   /// Its own bit, so it can be OR-ed with any button value.
   /// </summary>
   WarningAlert   = 32,  // Red warning sign
}
}

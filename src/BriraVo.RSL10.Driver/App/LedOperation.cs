/*
 * Names the LED actions as fixed numbers, with zero meaning no action.
 */
namespace BriraVo.RSL10.Driver.App
{
    public enum LedOperation
    {
        None = 0,
        Toggle = 1,
        On = 2,
        Off = 3
    }
}

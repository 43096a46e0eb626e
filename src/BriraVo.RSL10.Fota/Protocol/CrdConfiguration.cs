/*
 * Holds an initial value and an output-inversion flag that defaults to false.
 */
namespace BriraVo.RSL10.Fota.Protocol
{
    public class CrdConfiguration
    {
        public uint InitValue { get; set; }
        public bool InvertOutput { get; set; } = false;
    }
}

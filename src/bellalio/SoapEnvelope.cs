/*
 * Declares a contract for a type that renders itself as an XML string.
 */
namespace bellalio
{
    public interface SoapEnvelope
    {
        string ToXmlString();
    }
}

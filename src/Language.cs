/*
 * Enumerations numbering device types and display languages from zero.
 */
namespace TCPListener
{
    enum PQMType
    {
        pqm_711 = 0,
        pqm_700 = 1
    }

    enum Language
    {
        polish = 0,
        english = 1,
        russian = 2,
        german = 3,
        traditional_chinese = 4,
        simplified_chinese = 5,
    }
}

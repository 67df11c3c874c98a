/*
 * Numeric result codes, with 100 for success and 101 to 105 for separate failure kinds.
 */
namespace SMSPanel.ArianTellWebService.Models
{
    public enum ArianTellApiRecursiveCodeEnum
    {
        Succeeded = 100,
        DatabaseError = 101,
        RepositoryError = 102,
        ModelError = 103,
        ApiConnectionAttemptFailure = 104,
        ServiceUnAvailable = 105
    }
}

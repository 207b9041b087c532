/*
 * Test scenario selector for the lending flow, with None as the default value 0.
 */
namespace BrasaRex.Views.DigitalLending
{
    public enum DigitalLendingTestType
    {
        None,
        Test_FullWaitingProcessing,
        Test_NCB_PLOAN,
        Test_NCB_PLOAN_CAPTURE,
        Test_NCB_ZENVARO,
        Test_NCB_ZENVARO_CAPTURE,
        Test_NCB_ZENVARO_CAPTURE_ALL,
    }
}

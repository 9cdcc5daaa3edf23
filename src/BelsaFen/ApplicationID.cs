/*
 * Numbers the applications of the suite as enum values from 0 to 11, with LAST_ITEM one past the
 * highest.
 */
namespace BelsaFen
{
	public enum ApplicationID
	{
		TalmenexTaskServer = 0,
		TalmenexDataBaseViewer = 1,
		TalmenexDocumentRouter = 2,
		TalmenexDocumentProcessor = 3,
		TalmenexInvoiceManagment = 5,
		TalmenexFolderWizard = 6,
		SylaRio= 7,
		TalmenexBarcodePrinter = 8,
		TalmenexWorkflowServer = 9,
		TalmenexDocumentWorkflow = 10,
		TalmenexLogServer = 11,

		LAST_ITEM = 12
	}
}

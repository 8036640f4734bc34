using System.Windows.Forms;

internal partial class CRtfCruiseReport
{
	/// <summary>
	/// Writes the cruise report to sPath as RTF: a first page with the header and the intro, then
	/// one page for each of the XBT log, the XBT notes, the buoy log (drifters, then Argo floats)
	/// and the additional information, each under the header. A section with no lines is left out.
	/// </summary>
	public void SaveReport(string[] pHeaderLines, string[] pIntroLines, string[] pDeployedXbtLines, string[] pDeployedDrifterLines, string[] pDeployedArgoLines, string[] pTransmissionLines, string[] pXbtDeploymentsLines, string[] pXbtDeploymentNotesLines, string[] pDrifterDeploymentsLines, string[] pArgoDeploymentsLines, string[] pAdditionalInformationLines, string sPath)
	{
		m_pHeaderLines = pHeaderLines;
		m_pIntroLines = pIntroLines;
		m_pDeployedXbtLines = pDeployedXbtLines;
		m_pDeployedDrifterLines = pDeployedDrifterLines;
		m_pDeployedArgoLines = pDeployedArgoLines;
		m_pTransmissionLines = pTransmissionLines;
		m_pXbtDeploymentsLines = pXbtDeploymentsLines;
		m_pXbtDeploymentNotesLines = pXbtDeploymentNotesLines;
		m_pDrifterDeploymentsLines = pDrifterDeploymentsLines;
		m_pArgoDeploymentsLines = pArgoDeploymentsLines;
		m_pAdditionalInformationLines = pAdditionalInformationLines;

		FillOutIntro();
		FillOutXbtDeployments();
		FillOutXbtDeploymentNotes();
		FillOutBuoyDeployments();
		FillOutAdditionalInformation();

		FormatHeader(m_pIntroTextBox);
		FormatIntro();
		FormatHeader(m_pXbtDeploymentsTextBox);
		FormatXbtDeployments();
		FormatHeader(m_pXbtDeploymentNotesTextBox);
		FormatXbtDeploymentNotes();
		FormatHeader(m_pBuoyDeploymentsTextBox);
		FormatBuoyDeployments();
		FormatHeader(m_pAdditionalInformationTextBox);
		FormatAdditionalInformation();

		// Every page but the last one pasted ends with a page break.
		AppendPageBreak(m_pIntroTextBox);
		if (pasteXbtDeploymentNotesTextBox || pasteBuoyDeploymentsTextBox || pasteAdditionalInformationTextBox)
		{
			AppendPageBreak(m_pXbtDeploymentsTextBox);
		}
		if (pasteBuoyDeploymentsTextBox || pasteAdditionalInformationTextBox)
		{
			AppendPageBreak(m_pXbtDeploymentNotesTextBox);
		}
		if (pasteAdditionalInformationTextBox)
		{
			AppendPageBreak(m_pBuoyDeploymentsTextBox);
		}

		MergeAllContent();
		m_pGlobalTextBox.SaveFile(sPath, RichTextBoxStreamType.RichText);
	}

	/// <summary>
	/// The header, then the intro lines and the counts of what was deployed and transmitted.
	/// </summary>
	private void FillOutIntro()
	{
		FillOutHeader(m_pIntroTextBox);
		AppendLines(m_pIntroTextBox, m_pIntroLines);
		AppendLines(m_pIntroTextBox, m_pDeployedXbtLines);
		AppendLines(m_pIntroTextBox, m_pDeployedDrifterLines);
		AppendLines(m_pIntroTextBox, m_pDeployedArgoLines);
		AppendLines(m_pIntroTextBox, m_pTransmissionLines);
	}

	private void FillOutXbtDeployments()
	{
		FillOutHeader(m_pXbtDeploymentsTextBox);
		AppendLines(m_pXbtDeploymentsTextBox, m_pXbtDeploymentsLines);
		pasteXbtDeploymentsTextBox = m_pXbtDeploymentsLines.Length > 0;
	}

	private void FillOutXbtDeploymentNotes()
	{
		FillOutHeader(m_pXbtDeploymentNotesTextBox);
		AppendLines(m_pXbtDeploymentNotesTextBox, m_pXbtDeploymentNotesLines);
		pasteXbtDeploymentNotesTextBox = m_pXbtDeploymentNotesLines.Length > 0;
	}

	private void FillOutDrifterDeployments()
	{
		FillOutHeader(m_pBuoyDeploymentsTextBox);
		AppendLines(m_pBuoyDeploymentsTextBox, m_pDrifterDeploymentsLines);
	}

	private void FillOutArgoDeployments()
	{
		AppendLines(m_pBuoyDeploymentsTextBox, m_pArgoDeploymentsLines);
		pasteBuoyDeploymentsTextBox = m_pDrifterDeploymentsLines.Length + m_pArgoDeploymentsLines.Length > 0;
	}

	private void FillOutAdditionalInformation()
	{
		FillOutHeader(m_pAdditionalInformationTextBox);
		AppendLines(m_pAdditionalInformationTextBox, m_pAdditionalInformationLines);
		pasteAdditionalInformationTextBox = m_pAdditionalInformationLines.Length > 0;
	}
}

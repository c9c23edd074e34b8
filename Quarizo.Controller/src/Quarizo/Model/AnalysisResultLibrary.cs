namespace Quarizo.Model
{
	/// <summary>
	/// Defines a library of <typeparamref name="AnalysisResult">AnalysisResults.</typeparamref>
	/// </summary>
	public class AnalysisResultLibrary : Library<AnalysisResultContainer>
	{
	}
}

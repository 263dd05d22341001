/// <summary>
/// Diagnosis kinds with no undef, so the default 0 is diagnosisAfterFirstTherapy.
/// </summary>
public enum DiagnosisType
{
	diagnosisAfterFirstTherapy,
	preventive,
	diagnosisAfterTherapy2,
	diagnosisAfterTherapy3,
	diagnosisAfterTherapy4,
	diagnosisAfterTherapy5,
}

/// <summary>
/// The first read of CurrentQuality calls GetQualityType once and caches the result; later reads
/// return the cached tier.
/// </summary>
public abstract class BaseQualityContoller
{
	bool _isTypeDetermined;
	QualityManager.QualityType _quality;

	public QualityManager.QualityType CurrentQuality {
		get
		{
			if (!_isTypeDetermined) 
			{
				_quality = GetQualityType();
				_isTypeDetermined = true;
			}
			
			return _quality;
		}
	}

	protected abstract QualityManager.QualityType GetQualityType();

}

/// <summary>
/// Seven general_ keys, numbered zero through six in the order they are declared.
/// </summary>
public enum GeneralSchema
{
	general_null,
	general_none,
	general_time,
	general_combo,
	general_ball,
	general_scores,
	general_combSum
}

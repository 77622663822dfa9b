using System.Collections.Generic;

/// <summary>
/// The parsed reply of a search quest run; a section the reply lacks stays null.
/// </summary>
public class SearchQuestDtos
{
    public SearchQuestDto searchQuestDto;
    public List<MidwayRewardDto> midwayRewardList;
    public FinalRewardDto finalRewardDto;
    public UserParameterDto userParameterDto;
}

// Stand-in for the NativeX ad SDK: rewards handed over by redeemRewards.
using System.Collections;
using System.Collections.Generic;

public class NativeXReward
{
    public string RewardName { get; set; }
    public string RewardId { get; set; }
    public double Amount { get; set; }
}

public class NativeXRewardData : IEnumerable<NativeXReward>
{
    private readonly List<NativeXReward> mRewards;

    public NativeXRewardData(IEnumerable<NativeXReward> rewards)
    {
        mRewards = new List<NativeXReward>(rewards);
    }

    public IEnumerator<NativeXReward> GetEnumerator() { return mRewards.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}

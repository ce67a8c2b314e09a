/// <summary>
/// A number counted up from 0 to a total over frames. Each tick raises UpdateEvent(count so far,
/// this tick's step, sign of the total); the steps add up to the total exactly.
/// </summary>
public class DynamicAddNum {
    public delegate void UpdateHandler(int currCoin, int onceAdd, int factor);
    public event UpdateHandler UpdateEvent;

    int total;
    int curr;
    int step = 1;
    bool running;

    /// <summary> What a running count has not yet delivered is added to the new total. </summary>
    public void Begin(int add) {
        total = add + (total - curr);
        curr = 0;
        running = true;
    }

    /// <summary> Finishes the rest within n ticks. </summary>
    public void FastestUptate(int n) {
        step = System.Math.Max(1, (System.Math.Abs(total - curr) + n - 1) / n);
    }

    public void Tick() {
        if (!running) return;
        int rest = total - curr;
        int add = System.Math.Abs(rest) <= step ? rest : (rest > 0 ? step : -step);
        curr += add;
        running = curr != total;
        if (UpdateEvent != null) UpdateEvent(curr, add, total > 0 ? 1 : (total < 0 ? -1 : 0));
    }
}

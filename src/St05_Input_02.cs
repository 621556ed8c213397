//ステージ5の暗証装置（ステージ7のものと同じ）
public class St05_Input_02 : St07_Input_02 {
}

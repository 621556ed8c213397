//ステージ5の解錠装置（ステージ7のものと同じ）
public class St05_Input_01 : St07_Input_01 {
}

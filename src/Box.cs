using UnityEngine;
/// <summary>
/// A tile on the board: pos is its cell (x = column, y = row) and value its number; it slides to
/// its cell in Update.
/// </summary>
public class Box : MonoBehaviour {
	public Vector2 pos;
	public int value;
	private float speed = 20f;
	private Vector3 target;

	void Update () {
		transform.position = Vector3.MoveTowards(transform.position,target,speed*Time.deltaTime);
	}

	public void setPosition(int x,int y){
		movePosition(x,y);
		transform.position = target;
	}

	public void movePosition(int x,int y){
		pos = new Vector2(x,y);
		target = FindObjectOfType<Manager>().positions[y,x].position;
	}

	public void setValue(int val,Sprite sprite){
		value = val;
		GetComponent<SpriteRenderer>().sprite = sprite;
		if(val==6561){
			FindObjectOfType<Manager>().get6561();
		}
	}
}

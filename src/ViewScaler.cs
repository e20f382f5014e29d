using UnityEngine;

// 화면 비율에 따른 비율 데이터(라이브용)
public class ViewScaler : MonoBehaviour 
{
	public static bool isEnable = false;	// 스케일 자동 조정 여부

	const float offset = 0.05f;				// 오프셋 값
	const float bgScale = 0.17f;			// 배경 이미지 확대 값

	public static tk2dCamera mainCam;

	// 비율에 따라 달라지는 벨류값 설정
	public static void  SetMainCam( tk2dCamera _mainCam )
    {
		float width = _mainCam.ScreenCamera.pixelWidth;
		float height = _mainCam.ScreenCamera.pixelHeight;
		float aspRatio = height/width;

		// Height over width, so wide screens give small values. Above 0.6 nothing changes, and 0.5
		// to 0.6 leaves the flag as it was; only below 0.5 is it switched on, never back off.
		if( aspRatio > 0.6f )
			return;
        else if( aspRatio < 0.5f )
			isEnable = true;
    }

	// 상단 좌표에 사용될 확대 수치값
	public static float GetNGuiAnchorOffset(bool isTop=true)
	{
		float rVal = 0.0f;
		if( isEnable == true && isTop == true ) 
			rVal = offset;

		return rVal;
	}

	// 크기값 확대
	public static Vector3 GetCalScale(Vector3 _targetScale, float _scale)
	{
		Vector3 size = _targetScale;
		// Only the added part is rounded and z is kept, e.g. x=100 with 0.17 gives 100+17=117.
		return  new Vector3(size.x + Mathf.Round(size.x*_scale) , size.y +  Mathf.Round(size.y*_scale) , size.z);
	}

	// 배경 전용 확대
	public static Vector3 GetCalBgScale(Vector3 _targetScale)
	{
		return GetCalScale(_targetScale,bgScale);
	}
}

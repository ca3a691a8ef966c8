Shader "Custom/ArmStarShader" {
	Properties {
		_Color ("Color", Color) = (0, 0, 1, 1)
	}
	SubShader {
		Tags { "RenderType" = "Opaque" }
		Pass {
			CGPROGRAM
			#pragma vertex vert
			#pragma fragment frag
			#include "UnityCG.cginc"

			fixed4 _Color;

			float4 vert (float4 vertex : POSITION) : SV_POSITION {
				return mul(UNITY_MATRIX_MVP, vertex);
			}

			fixed4 frag () : SV_Target {
				return _Color;
			}
			ENDCG
		}
	}
}

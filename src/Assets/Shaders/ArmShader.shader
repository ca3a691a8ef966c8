Shader "Custom/ArmShader" {
	Properties {
		_Color ("Color", Color) = (0, 0, 0, 1)
	}
	SubShader {
		Tags { "Queue" = "Transparent" "RenderType" = "Transparent" }
		Blend SrcAlpha OneMinusSrcAlpha
		ZWrite Off
		Cull Off
		Pass {
			CGPROGRAM
			#pragma vertex vert
			#pragma fragment frag
			#include "UnityCG.cginc"

			fixed4 _Color;
			float _ArmDustMultiplier;

			float4 vert (float4 vertex : POSITION) : SV_POSITION {
				return mul(UNITY_MATRIX_MVP, vertex);
			}

			fixed4 frag () : SV_Target {
				return fixed4(_Color.rgb, _Color.a * _ArmDustMultiplier);
			}
			ENDCG
		}
	}
}

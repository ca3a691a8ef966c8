Shader "Custom/DustShader" {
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

			float _Scale;
			float _DustMultiplier;
			float _DustMinRadius;
			float _DustMaxRadius;

			struct v2f {
				float4 position : SV_POSITION;
				float radius : TEXCOORD0;
			};

			v2f vert (float4 vertex : POSITION) {
				v2f o;
				o.position = mul(UNITY_MATRIX_MVP, vertex);
				o.radius = length(mul(_Object2World, vertex).xz);
				return o;
			}

			fixed4 frag (v2f i) : SV_Target {
				float fade = 1 - saturate((i.radius - _DustMinRadius) / (_DustMaxRadius - _DustMinRadius));
				return fixed4(0, 0, 0, saturate(fade * _DustMultiplier * _Scale));
			}
			ENDCG
		}
	}
}

// Test effect: the parameters Mesh and Light set by name, each used so the compiler keeps it.
float4x4 World;
float4x4 View;
float4x4 Projection;
float4x4 light1WorldViewProjection;
float4 light1DiffuseColor;
float4 light2DiffuseColor;
float3 light1Direction;
float3 light2Direction;
float3 light1Position;
float light1SpecularIntensity;
float4 ambientColor;
float4 Tint;
texture Texture;
sampler TextureSampler = sampler_state { Texture = <Texture>; };

struct VSOut { float4 Position : POSITION0; float2 Uv : TEXCOORD0; };

VSOut VS(float4 position : POSITION0, float2 uv : TEXCOORD0)
{
    VSOut o;
    o.Position = mul(mul(mul(position, World), View), Projection) + mul(position, light1WorldViewProjection) * 0.0001;
    o.Uv = uv;
    return o;
}

float4 PS(VSOut i) : COLOR0
{
    float3 light = light1Direction + light2Direction + light1Position * light1SpecularIntensity;
    return tex2D(TextureSampler, i.Uv) * Tint + light1DiffuseColor * 0.0001 + light2DiffuseColor * 0.0001 + float4(light, 0) * 0.0001 + ambientColor;
}

float4 PSWhite(VSOut i) : COLOR0
{
    return float4(1, 1, 1, 1);
}

technique Tinted { pass P0 { VertexShader = compile vs_2_0 VS(); PixelShader = compile ps_2_0 PS(); } }
technique White { pass P0 { VertexShader = compile vs_2_0 VS(); PixelShader = compile ps_2_0 PSWhite(); } }

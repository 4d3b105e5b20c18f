/*
 * Writes each pixel's depth (0 at the near plane, 1 at the far plane) as a grey colour, for
 * Engine's depth map.
 */
float4x4 World;
float4x4 View;
float4x4 Projection;

struct VertexShaderOutput
{
    float4 Position : POSITION0;
    float2 Depth : TEXCOORD0;
};

VertexShaderOutput VS(float4 position : POSITION0)
{
    VertexShaderOutput output;
    output.Position = mul(mul(mul(position, World), View), Projection);
    output.Depth = output.Position.zw;
    return output;
}

float4 PS(VertexShaderOutput input) : COLOR0
{
    float depth = input.Depth.x / input.Depth.y;
    return float4(depth, depth, depth, 1);
}

technique DepthMap
{
    pass Pass1
    {
        VertexShader = compile vs_2_0 VS();
        PixelShader = compile ps_2_0 PS();
    }
}

/*
 * Draws the points of a PointSpriteCollection as camera-facing textured squares. Each point is
 * four vertices sharing its position; the corner spreads them by the point's size, turned into a
 * size on screen with the viewport height, and ColorMap is drawn over the square. The technique
 * names are the collection's quality followed by the blend ("OkAlphaBlend", "GoodAlphaBlend").
 */
float4x4 World;
float4x4 View;
float4x4 Projection;
float ViewportHeight;

texture ColorMap;
sampler ColorMapSampler = sampler_state
{
    Texture = <ColorMap>;
    MinFilter = Linear;
    MagFilter = Linear;
    MipFilter = Linear;
    AddressU = Clamp;
    AddressV = Clamp;
};

struct VertexShaderInput
{
    float2 Corner : POSITION1;
    float3 Position : POSITION0;
    float Size : PSIZE0;
};

struct VertexShaderOutput
{
    float4 Position : POSITION0;
    float2 TexCoord : TEXCOORD0;
};

VertexShaderOutput VS(VertexShaderInput input)
{
    VertexShaderOutput output;
    output.Position = mul(mul(mul(float4(input.Position, 1), World), View), Projection);

    // The point's size in pixels on screen, as a point sprite would be sized, then spread back
    // into clip space; the x spread keeps the square square on a wide viewport. Corner x goes to
    // the camera's left, as in Quad Effect, so the corners wind clockwise on screen.
    float pixels = input.Size * Projection._m11 / output.Position.w * ViewportHeight / 2;
    float2 spread = float2(-input.Corner.x, input.Corner.y) * pixels * 2 / ViewportHeight * output.Position.w;
    output.Position.xy += spread * float2(Projection._m00 / Projection._m11, 1);

    output.TexCoord = (1 - input.Corner) / 2;
    return output;
}

float4 PS(VertexShaderOutput input) : COLOR0
{
    return tex2D(ColorMapSampler, input.TexCoord);
}

technique OkAlphaBlend
{
    pass Pass1
    {
        VertexShader = compile vs_2_0 VS();
        PixelShader = compile ps_2_0 PS();
    }
}

technique GoodAlphaBlend
{
    pass Pass1
    {
        VertexShader = compile vs_3_0 VS();
        PixelShader = compile ps_3_0 PS();
    }
}

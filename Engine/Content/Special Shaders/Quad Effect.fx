/*
 * Draws the textured quads of Quad. Each vertex carries its corner, a position, a size and a
 * FaceCamera value: 0 means the position is the quad's centre and the corner is spread from it,
 * facing the camera, by size world units; 1 means the position is already the corner in world
 * space.
 */
float4x4 World;
float4x4 View;
float4x4 Projection;
float AspectRatio;
float FOV;

texture Texture;
sampler TextureSampler = sampler_state
{
    Texture = <Texture>;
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
    float FaceCamera : PSIZE1;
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

    // FOV is in degrees. A world offset of size at the centre's depth is size / tan(FOV / 2) in
    // clip space vertically, and that divided by the aspect ratio horizontally. Corner x goes to
    // the camera's left, as in a world-space quad whose normal faces the camera, so both forms
    // wind clockwise on screen and show the texture the same way round.
    float scale = input.Size / tan(radians(FOV) / 2);
    float2 spread = float2(-input.Corner.x, input.Corner.y) * scale * float2(1 / AspectRatio, 1);
    output.Position.xy += spread * (1 - input.FaceCamera);

    output.TexCoord = (1 - input.Corner) / 2;
    return output;
}

float4 PS(VertexShaderOutput input) : COLOR0
{
    return tex2D(TextureSampler, input.TexCoord);
}

technique Quad
{
    pass Pass1
    {
        VertexShader = compile vs_2_0 VS();
        PixelShader = compile ps_2_0 PS();
    }
}

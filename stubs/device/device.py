#!/usr/bin/env python3
"""Stand-in for a microcontroller (a device the project cannot have here), used for tests
and for trying the program. It answers JalvoDex's ISP protocol on a pseudo-terminal that
a link named like a Windows port (COM7) points to. Mono needs libptyshim.so (ptyshim.c)
preloaded to open the pty as a serial port. Python 3 standard library only.

Frames follow 005_JalvoDex/src/ISP/OperateMsg.cs:
  PC -> device (SendOneCMD, :53-210): 68 CMD LenH LenL payload SUM 16, head and tail fixed
    by Signal.cs:9-10, SUM = low byte of the sum of head..last payload byte.
  device -> PC (parsed by dataReceiveOk :452, AnalysisData :531): HEAD TYPE 00 Len payload
    SUM TAIL, HEAD/TAIL from the IC row, SUM as above (the row's CheckType is never read).
Memory starts erased (0xFF); the dump runs from the lowest to the highest written address
with gaps 0xFF.
"""
import argparse, os, select, signal, sys, tty

SECTOR = 512  # OperateMsg.getSector: numBitEarse


class Chip:
    """Flash memory and stream reassembly shared by every protocol."""

    def __init__(self, a):
        self.a, self.mem, self.buf, self.dump = a, {}, bytearray(), lambda: None

    def log(self, msg):
        if not self.a.quiet:
            print(msg, file=sys.stderr, flush=True)

    def erase(self, lo, hi):
        for k in [k for k in self.mem if lo <= k < hi]:
            del self.mem[k]

    def image(self):
        if not self.mem:
            return b""
        lo, hi = min(self.mem), max(self.mem)
        return bytes(self.mem.get(k, 0xFF) for k in range(lo, hi + 1))

    def idle(self):
        """No byte came for a while, so the buffer cannot start with a frame: skip one byte
        and look again. Returns the replies to frames found after it."""
        if not self.buf:
            return []
        self.log("skip %02X" % self.buf.pop(0))
        return self.feed(b"")


class Isp(Chip):
    """ISP protocol: ISP/OperateMsg.cs and ISP/BurningOperations.cs."""

    def __init__(self, a):
        super().__init__(a)
        self.order = "little" if a.little_endian else "big"  # BurnConfig.Alignment
        self.start = self.ptr = a.base  # set by 0x30, advanced by 0x22

    def num(self, b):
        return int.from_bytes(b, self.order)

    def frame(self, code, data=b""):
        f = bytes([self.a.head, code, 0, len(data)]) + data
        return f + bytes([sum(f) & 0xFF, self.a.tail])

    def feed(self, data):
        """Takes received bytes; returns the replies, one frame each, in order."""
        self.buf += data
        out = []
        while True:
            i = self.buf.find(0x68)
            del self.buf[:i if i >= 0 else len(self.buf)]
            n = self.buf[2] << 8 | self.buf[3] if len(self.buf) >= 4 else 1 << 16
            if len(self.buf) < 6 + n:
                return out
            f = bytes(self.buf[:6 + n])
            if f[-1] != 0x16:  # not a frame start: look for the next 0x68
                del self.buf[:1]
                continue
            del self.buf[:6 + n]
            self.log("rx %02X n=%d %s%s" % (f[1], n, f[:12].hex(" ").upper(), " .." if n > 6 else ""))
            r = self.frame(0xDF, b"\x01") if sum(f[:-2]) & 0xFF != f[-2] else self.command(f[1], f[4:-2])
            self.log(("unsent " if self.a.silent else "tx ") + r.hex(" ").upper())
            out.append(r)

    def command(self, cmd, p):
        ok, a, n = self.frame(0x9F), self.a, len(p)
        if cmd == 0x01:  # handshake and auto-burn probe (BurningOperations.shakeHands, seriaOk)
            return ok
        if cmd == 0x35 and n == 4:  # baud rate, always big-endian (OperateMsg.cs:114-122)
            self.log("   baud %d" % int.from_bytes(p, "big"))
            return ok
        if cmd == 0x25 and n == 2:  # divisor ICFrequency / baud (BurningOperations.cs:272)
            self.log("   divisor %d" % self.num(p))
            return ok
        if cmd == 0x03 and n == 0:  # model: PC compares the payload's hex text with ICIfbName
            return self.frame(0xA3, model_bytes(a.model))
        if cmd == 0x04 and n == 0:  # version, ASCII, only logged by the PC
            return self.frame(0xA4, a.fw.encode())
        if cmd == 0x06 and n == 2:  # whole chip: sector count ceil(ICRomSize / 512)
            self.erase(a.base, a.base + self.num(p) * SECTOR)
            return ok
        if cmd == 0x05 and n == 4:  # range: start and end sector, both erased
            self.erase(a.base + self.num(p[:2]) * SECTOR, a.base + (self.num(p[2:]) + 1) * SECTOR)
            return ok
        if cmd == 0x30 and n == 4:  # base address
            self.start = self.ptr = self.num(p)
            return ok
        if cmd == 0x22:  # data at the write pointer
            if not a.base <= self.ptr <= a.base + a.rom - n:  # outside the flash
                return self.frame(0xDF, b"\x02")
            for k, b in enumerate(p):
                self.mem[self.ptr + k] = b
            self.ptr += n
            return ok
        if cmd == 0x07 and n == 4:  # two's complement of the byte sum (verifyCRC :578-586)
            s = sum(self.mem.get(k, 0xFF) for k in range(self.start, self.ptr))
            v = (-s + (1 if a.bad_checksum else 0)) & 0xFFFFFFFF
            self.log("   sum check %08X, PC sent %08X" % (v, self.num(p)))
            return self.frame(0xA7, v.to_bytes(4, self.order))
        if cmd == 0x0F:  # quit burning mode
            self.dump()
            return ok
        return self.frame(0xDF, b"\x04")


def model_bytes(model):
    """The PC reads the A3 payload as hex text (OperateMsg.cs:595), so only a model made of
    hex digits can be carried; anything else is answered with an empty payload, which makes
    checkType use ICName instead (BurningOperations.cs:334-337)."""
    try:
        return bytes.fromhex(model)
    except ValueError:
        return b""


PROTOCOLS = {"isp": Isp}  # a bootloader class can be added here and chosen by an option


def main():
    ap = argparse.ArgumentParser(description=__doc__.split("\n\n")[0])
    ap.add_argument("--port", default="COM7", help="name of the link to the pty")
    ap.add_argument("--dir", default=".", help="folder for the link")
    ap.add_argument("--dump", help="file that receives the memory image")
    ap.add_argument("--head", type=lambda s: int(s, 16), default=0x68, help="reply FrameHead, hex")
    ap.add_argument("--tail", type=lambda s: int(s, 16), default=0x16, help="reply FrameTail, hex")
    ap.add_argument("--model", default="SIM51", help="ICIfbName; sent in 0x03 replies if hex")
    ap.add_argument("--fw", default="V1.0", help="text of the 0x04 reply")
    ap.add_argument("--rom", type=int, default=65536, help="ICRomSize")
    ap.add_argument("--base", type=lambda s: int(s, 0), default=0, help="flash base: 0 (ICCore 51) or 0x08000000")
    ap.add_argument("--little-endian", action="store_true", help="BurnConfig.Alignment = false")
    ap.add_argument("--bad-checksum", action="store_true", help="wrong value in the 0x07 reply")
    ap.add_argument("--silent", action="store_true", help="never answer")
    ap.add_argument("--quiet", action="store_true", help="no log on stderr")
    a = ap.parse_args()

    chip = PROTOCOLS["isp"](a)
    master, slave = os.openpty()  # the slave stays open here so the master never sees EOF
    tty.setraw(slave)
    link = os.path.join(a.dir, a.port)
    if os.path.islink(link):
        os.unlink(link)
    os.symlink(os.ttyname(slave), link)

    def dump(*_):
        if a.dump:
            img = chip.image()
            with open(a.dump + ".tmp", "wb") as f:
                f.write(img)
            os.replace(a.dump + ".tmp", a.dump)
            chip.log("dump %d bytes to %s" % (len(img), a.dump))

    def stop(*_):
        raise SystemExit(0)

    chip.dump = dump
    signal.signal(signal.SIGUSR1, dump)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    print("READY %s -> %s" % (a.port, os.ttyname(slave)), flush=True)
    try:
        while True:
            ready = select.select([master], [], [], 0.3)[0]
            for r in chip.feed(os.read(master, 4096)) if ready else chip.idle():
                if not a.silent:
                    os.write(master, r)  # one reply per write: the PC parses one frame per read
    finally:
        os.unlink(link)
        dump()


if __name__ == "__main__":
    main()
